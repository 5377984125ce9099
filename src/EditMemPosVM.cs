/*
 * Wraps each device channel in a DeviceChVM row that parses the two memory position texts into
 * integers. The rows' own error states are rolled up into HasErrors and LastError on EditMemPosVM,
 * which the OK button and error line bind to. Those parent properties have no setters, so each row
 * raises the parent's change notices after every check.
 */
using System.Collections.ObjectModel;


namespace DM2S
{
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/*" />
	public class EditMemPosVM : BindableBase
	{
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/*" />
		public class DeviceChVM : BindableBase
		{ 
			private EditMemPosVM parent;

			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='Constructor']/*" />
            public DeviceChVM(EditMemPosVM parent, DeviceCh model)
			{
				// This must be set before the MemPosText assignments below, because their checks
				// raise notices on the parent.
				this.parent = parent;
				this.Index = model.Index;
				this.Number = model.Number;
                this.ChType = model.ChType;
				// Going through the setters parses and range-checks each stored position and fills
				// MemPosA and MemPosB from it as the row is built.
				this.MemPosTextA = model.MemPosA.ToString();
				this.MemPosTextB = model.MemPosB.ToString();
            }

			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='Index']/*" />
			public int Index { get; }

			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='Number']/*" />
			public int Number { get; }

            /// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='ChType']/*" />
            public ChType ChType { get; }

			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='MemPosA']/*" />
            public int MemPosA { get; set; }

			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='MemPosB']/*" />
            public int MemPosB { get; set; }

			private string memPosTextA ="";
			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='MemPosTextA']/*" />
			public string MemPosTextA 
			{ get { return memPosTextA; } 
				set 
				{
					if (this.memPosTextA == value)
						return ;
					this.memPosTextA = value;
					OnPropertyChanged(nameof(MemPosTextA));

					int num;
					// Only text that passes every check updates MemPosA. Typing "6000" and then
					// "60001" leaves MemPosA at 6000 while the error shows.
					if (this.CheckMemPosValue(nameof(MemPosTextA), value, out num))
					{
                        this.MemPosA = num;
					}
				}

			}

			private string memPosTextB = "";
			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='MemPosTextB']/*" />
			public string MemPosTextB
			{
				get { return memPosTextB; }
				set
				{
					if (this.memPosTextB == value)
						return;
					this.memPosTextB = value;
					OnPropertyChanged(nameof(MemPosTextB));

					int num;
					// This follows the same flow as MemPosTextA but writes MemPosB, and each text
					// keeps its own error entry in the row.
					if (this.CheckMemPosValue(nameof(MemPosTextB), value, out num))
					{
                        this.MemPosB = num;
					}
				}
			}


			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='MemPosMax']/*" />
			public int MemPosMax { get { return 60000; } }

			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='MemPosMin']/*" />
			public int MemPosMin { get { return 0; } }
			
			
			/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Class[@name='DeviceChVM']/Function[@name='CheckMemPosValue']/*" />
			private bool CheckMemPosValue(string propertyName, string value, out int num)
			{
				// An out parameter must be set on every path, and the null branch never calls
				// TryParse.
				num = 0;

				if (value == null)
				{
                    SetError(propertyName, "値が入力されていません");
				}
				else if (int.TryParse(value, out num) == false)
				{
                    // int.TryParse with default styles allows surrounding spaces and a sign, so "
                    // 12" becomes 12. An empty string, a decimal or "1,000" gets this message.
                    SetError(propertyName, "数値として認識できません");
				}
				else if ((num < MemPosMin) || (MemPosMax < num))
				{
                    // The range MemPosMin to MemPosMax is inclusive, 0 to 60000. "60000" passes,
                    // while "60001" and "-1" parse but stop here.
                    SetError(propertyName, "数値が入力範囲を超えています");
				}
				else
				{
					ClearError(propertyName);

					//リストの個別エラー情報を集約したいので、親でエラー情報を集約したプロパティーを作る

					parent.OnPropertyChanged(nameof(parent.LastError));
					parent.OnPropertyChanged(nameof(parent.HasErrors));
					return true;
				}

				// A failed check must also notify the parent, or a newly broken row would leave
				// the OK button enabled.
				parent.OnPropertyChanged(nameof(parent.LastError));
				parent.OnPropertyChanged(nameof(parent.HasErrors));
				return false;

			}

		}

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Function[@name='DeviceChListVM']/*" />
		public System.Collections.ObjectModel.ObservableCollection<DeviceChVM> DeviceChListVM { get; }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosVM']/Function[@name='Constructor']/*" />
		public EditMemPosVM(DeviceChList model)
		{
			// The collection is created before any row, so the aggregated getters reached through
			// the rows' notices always have something to enumerate.
			this.DeviceChListVM = new ObservableCollection<DeviceChVM>();

			foreach (var item in model)
			{
				this.DeviceChListVM.Add(new DeviceChVM(this, item));
			}
		}

		/// <summary>
		/// エラーがあるかどうか、リストのすべての個別エラー情報を集約したプロパティー。
		/// </summary>
		public bool HasErrors
		{
			get
			{ 
				// Any row with an error in either text makes the whole dialog invalid, and an
				// empty list counts as having no errors.
				foreach (var item in this.DeviceChListVM)
				{
					if (item.HasErrors == true)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// 最後のエラーメッセージ、リストのすべての個別エラー情報を集約したプロパティー。
		/// </summary>
		public string LastError
		{
			get
			{
				// This returns the message of the first row in list order that has errors, not the
				// row edited last. With two bad rows, fixing the lower one leaves the upper one's
				// message showing.
				foreach (var item in this.DeviceChListVM)
				{
					if (item.HasErrors == true)
					{
						return item.LastError;
					}
				}
				return "";
			}
		}
	}
}
