/*
 * Turns a SettingsBasic model into a flat SettingItemList with one entry per setting. Each entry
 * carries a category, a title, a one-line summary, a multi-line detail text and a command string.
 * Create walks the sections in a fixed order (Teiki, Tuho, Data, Remote, Other) and calls one
 * builder per setting, so the list follows that order. Every builder formats its command as
 * "Section.SetName=args", heads the detail text with FormatTitle and shortens free text with
 * GetSummary. Mail bodies pass through EncodeCrLf so that their CRLF pairs are replaced in the
 * command.
 */
using System.Text;

namespace DM2S.IO.SettingItemListIO
{
	public class Creator
	{
		private readonly SettingsBasic model;

		public Creator(SettingsBasic model)
		{
			this.model = model;
		}

		/// <summary>
		/// The item count is the sum of the list sizes plus fixed entries: Teiki adds 3 beyond its
		/// recipients, Tuho adds 2 per mail content plus 2, Data adds 3 plus one per MemMax entry,
		/// Remote adds 2 and Other adds 3. For example, 2, 2 and 1 recipients with 4 contents and 4
		/// MemMax entries give 5 + 12 + 8 + 2 + 3 = 30 items.
		/// </summary>
		public SettingItemList Create()
		{
			SettingItem item;
			SettingItemList itemList = new SettingItemList();

			SettingsBasicTeiki teiki = model.Teiki;
			foreach (MailRecipient rcpt in teiki.MailRecipientList)
			{
				item = CreateTeikiMailRecipient(rcpt);
				itemList.Add(item);
			}
			item = CreateTeikiMailSubject(teiki.MailContent);
			itemList.Add(item);
			item = CreateTeikiMailBody(teiki.MailContent);
			itemList.Add(item);
			item = CreateTeikiHour(teiki);
			itemList.Add(item);

			SettingsBasicTuho tuho = model.Tuho;
			foreach (MailRecipient rcpt in tuho.MailRecipientList)
			{
				item = CreateTuhoMailRecipient(rcpt);
				itemList.Add(item);
			}
			// The loop index is the channel number used in both commands and starts at 0; the
			// titles show it plus one, so index 0 appears as CH1.
			for (int i = 0; i < tuho.MailContentList.Count; i++)
			{
				item = CreateTuhoMailSubject(i, tuho.MailContentList[i]);
				itemList.Add(item);
				item = CreateTuhoMailBody(i, tuho.MailContentList[i]);
				itemList.Add(item);
			}
			item = CreateTuhoCInTime(tuho);
			itemList.Add(item);
			item = CreateTuhoCInSpan(tuho);
			itemList.Add(item);

			SettingsBasicData data = model.Data;
			foreach (MailRecipient rcpt in data.MailRecipientList)
			{
				item = CreateDataMailRecipient(rcpt);
				itemList.Add(item);
			}
			item = CreateDataInterval(data);
			itemList.Add(item);
			item = CreateDataBaseHour(data);
			itemList.Add(item);
			item = CreateDataIsUseLog(data);
			itemList.Add(item);
			for (int i = 0; i < data.MemMaxList.Count; i++)
			{
				item = CreateDataMemMax(data, i);
				itemList.Add(item);
			}

			SettingsBasicRemote remote = model.Remote;
			item = CreateRemoteInterval(remote);
			itemList.Add(item);
			item = CreateRemoteBaseHour(remote);
			itemList.Add(item);

			SettingsBasicOther other = model.Other;
			item = CreateOtherRetryMax(other);
			itemList.Add(item);
			item = CreateOtherBattLimit(other);
			itemList.Add(item);
			item = CreateOtherDelayTime(other);
			itemList.Add(item);

			return itemList;
		}

		private SettingItem CreateTeikiMailRecipient(MailRecipient src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = string.Format("メール宛先({0})", src.Number);
			summary = src.MailAddress;
			// The fields are joined with commas in this order: index, address type as its numeric
			// enum value, address, note.
			command = string.Format("Teiki.SetRcpt={0},{1},{2},{3}", src.Index, (int)src.AddressType, src.MailAddress, src.Note);

			sb.AppendLine(FormatTitle(SettingType.Teiki, title));
			// AddressType.GetText gives the readable label for the detail text, while the command
			// sends the same type as its integer value.
			sb.AppendLine("宛　先　：" + src.AddressType.GetText() + ", " + src.MailAddress);
			sb.AppendLine("摘　要　：" + src.Note);

			// The section, title, summary, accumulated detail text and command are passed in that
			// order.
			return new SettingItem(SettingType.Teiki, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTeikiMailSubject(MailContent src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "メール件名";
			summary = GetSummary(src.Subject);
			// The subject goes into the command as it is; only the body is passed through
			// EncodeCrLf.
			command = string.Format("Teiki.SetSubj={0}", src.Subject);

			sb.AppendLine(FormatTitle(SettingType.Teiki, title));
			sb.AppendLine(src.Subject);

			return new SettingItem(SettingType.Teiki, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTeikiMailBody(MailContent src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "メール本文";
			summary = GetSummary(src.Body);
			command = string.Format("Teiki.SetBody={0}", EncodeCrLf(src.Body));

			sb.AppendLine(FormatTitle(SettingType.Teiki, title));
			sb.AppendLine(src.Body);

			return new SettingItem(SettingType.Teiki, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTeikiHour(SettingsBasicTeiki src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "定期通知実行時刻";
			// The summary is reused as the detail line below, as in the other single-value
			// builders.
			summary = string.Format("{0}時", src.TeikiHour);
			command = string.Format("Teiki.SetHour={0}", src.TeikiHour);

			sb.AppendLine(FormatTitle(SettingType.Teiki, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Teiki, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTuhoMailRecipient(MailRecipient src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			// ExportBitCode packs the channel links into the number sent in the command. The loop
			// builds the readable version, where a linked channel shows its Number and an unlinked
			// one shows "_", each followed by a space.
			uint bitCode = src.ChLinkList.ExportBitCode();
			string chLinkStr = "";
			foreach (ChLink item in src.ChLinkList)
			{
				if (item.IsLink)
				{
					chLinkStr += string.Format("{0} ", item.Number);
				}
				else
				{
					chLinkStr += "_ ";
				}
			}

			// Tuho recipients are titled with both Group and Number, so group 2 with number 3
			// gives a title ending in (2-3).
			title = string.Format("メール宛先({0}-{1})", src.Group, src.Number);
			summary = src.MailAddress;
			// X4 prints bitCode as at least four upper-case hex digits after the literal 0x, so 5
			// becomes 0x0005 and 0x1A3 becomes 0x01A3.
			command = string.Format("Tuho.SetRcpt={0},{1},0x{2,0:X4},{3},{4}", src.Index, (int)src.AddressType, bitCode, src.MailAddress, src.Note);

			sb.AppendLine(FormatTitle(SettingType.Tuho, title));
			sb.AppendLine("宛　先　：" + src.AddressType.GetText() + ", " + src.MailAddress);
			sb.AppendLine("摘　要　：" + src.Note);
			sb.AppendLine("対応ＣＨ：" + chLinkStr);

			return new SettingItem(SettingType.Tuho, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTuhoMailSubject(int index, MailContent src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = string.Format("メール件名 CH{0}", index + 1);
			summary = GetSummary(src.Subject);
			command = string.Format("Tuho.SetSubj={0},{1}", index, src.Subject);

			sb.AppendLine(FormatTitle(SettingType.Tuho, title));
			sb.AppendLine(src.Subject);

			return new SettingItem(SettingType.Tuho, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTuhoMailBody(int index, MailContent src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = string.Format("メール本文 CH{0}", index + 1);
			summary = GetSummary(src.Body);
			command = string.Format("Tuho.SetBody={0},{1}", index, EncodeCrLf(src.Body));

			sb.AppendLine(FormatTitle(SettingType.Tuho, title));
			sb.AppendLine(src.Body);

			return new SettingItem(SettingType.Tuho, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTuhoCInTime(SettingsBasicTuho src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "接点入力判定時間";
			// The summary shows CInTime with one decimal place, while the command sends
			// CInTimeValue, a separate property.
			summary = string.Format("{0:F1}秒", src.CInTime);
			command = string.Format("Tuho.SetCInTime={0}", src.CInTimeValue);

			sb.AppendLine(FormatTitle(SettingType.Tuho, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Tuho, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateTuhoCInSpan(SettingsBasicTuho src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "接点連続入力最小間隔";
			summary = string.Format("{0}秒", src.CInSpan);
			// Unlike CInTime, CInSpan uses one property for both the summary and the command.
			command = string.Format("Tuho.SetCInSpan={0}", src.CInSpan);

			sb.AppendLine(FormatTitle(SettingType.Tuho, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Tuho, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateDataMailRecipient(MailRecipient src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = string.Format("メール宛先({0})", src.Number);
			summary = src.MailAddress;
			command = string.Format("Data.SetRcpt={0},{1},{2},{3}", src.Index, (int)src.AddressType, src.MailAddress, src.Note);

			sb.AppendLine(FormatTitle(SettingType.Data, title));
			sb.AppendLine("宛　先　：" + src.AddressType.GetText() + ", " + src.MailAddress);
			sb.AppendLine("摘　要　：" + src.Note);

			return new SettingItem(SettingType.Data, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateDataInterval(SettingsBasicData src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "送信インターバル";
			summary = src.Interval.GetText();
			// The command sends the interval's numeric enum value, while the summary uses its
			// GetText.
			command = string.Format("Data.SetInterval={0}", (int)src.Interval);

			sb.AppendLine(FormatTitle(SettingType.Data, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Data, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateDataBaseHour(SettingsBasicData src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "基準時刻";
			summary = string.Format("{0}時", src.BaseHour);
			command = string.Format("Data.SetBaseHour={0}", src.BaseHour);

			sb.AppendLine(FormatTitle(SettingType.Data, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Data, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateDataIsUseLog(SettingsBasicData src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "メール送信ログ";
			if (src.IsUseLog)
			{
				summary = "残す";
			}
			else
			{
				summary = "残さない";
			}
			// The command encodes the flag as 1 or 0, not as True or False.
			command = string.Format("Data.SetIsUseLog={0}", src.IsUseLog ? "1" : "0");

			sb.AppendLine(FormatTitle(SettingType.Data, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Data, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateDataMemMax(SettingsBasicData src, int index)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = string.Format("メモリ初期化個数 CH{0}", index + 1);
			summary = src.MemMaxList[index].Value.ToString();
			// Each MemMax entry becomes its own command, carrying the zero-based channel index and
			// the entry's Value.
			command = string.Format("Data.SetMemMax={0},{1}", index, src.MemMaxList[index].Value);

			sb.AppendLine(FormatTitle(SettingType.Data, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Data, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateRemoteInterval(SettingsBasicRemote src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "受信インターバル";
			summary = src.Interval.GetText();
			// Remote settings use the Rmt prefix in their commands, and Other settings use the Sys
			// prefix.
			command = string.Format("Rmt.SetInterval={0}", (int)src.Interval);

			sb.AppendLine(FormatTitle(SettingType.Remote, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Remote, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateRemoteBaseHour(SettingsBasicRemote src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "基準時刻";
			// The base hour is shown with the hour suffix from the format string and sent in the
			// command as the bare number.
			summary = string.Format("{0}時", src.BaseHour);
			command = string.Format("Rmt.SetBaseHour={0}", src.BaseHour);

			sb.AppendLine(FormatTitle(SettingType.Remote, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Remote, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateOtherRetryMax(SettingsBasicOther src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "通信リトライ回数";
			summary = string.Format("{0}回", src.RetryMax);
			command = string.Format("Sys.SetRetryMax={0}", src.RetryMax);

			sb.AppendLine(FormatTitle(SettingType.Other, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Other, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateOtherBattLimit(SettingsBasicOther src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "電源電圧低下しきい値";
			summary = string.Format("{0:F1}V", src.BattLimit);
			// As with CInTime, the display value (BattLimit, one decimal plus V) and the command
			// value (BattLimitValue) come from different properties; DelayTime below does the
			// same.
			command = string.Format("Sys.SetBattLimit={0}", src.BattLimitValue);

			sb.AppendLine(FormatTitle(SettingType.Other, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Other, title, summary, sb.ToString(), command);
		}

		private SettingItem CreateOtherDelayTime(SettingsBasicOther src)
		{
			string title;
			string summary;
			string command;

			StringBuilder sb = new StringBuilder();

			title = "通信待ち時間";
			summary = string.Format("{0}秒", src.DelayTime);
			command = string.Format("Sys.SetDelayTime={0}", src.DelayTimeValue);

			sb.AppendLine(FormatTitle(SettingType.Other, title));
			sb.AppendLine(summary);

			return new SettingItem(SettingType.Other, title, summary, sb.ToString(), command);
		}

		private string FormatTitle(SettingType settingType, string name)
		{
			// Builds the heading that opens every detail text from the section's GetText and the
			// setting title.
			return string.Format("◆［{0}］－［{1}］", settingType.GetText(), name);
		}

		private string GetSummary(string text)
		{
			// Only CRLF pairs are removed before the length is measured, so a lone CR or LF stays
			// and counts. A 25-character subject returns its first 20 characters plus "...", 23
			// characters in all, while text of 20 characters or fewer comes back whole.
			text = text.Replace("\r\n", "");
			if (text.Length > 20)
			{
				return text.Substring(0, 20) + "...";
			}
			else
			{
				return text;
			}
		}

		private string EncodeCrLf(string src)
		{
			// Each CRLF pair becomes "%~", so "line1\r\nline2" becomes "line1%~line2"; a lone CR
			// or LF is left as it is.
			return src.Replace("\r\n", "%~");
		}
	}
}
