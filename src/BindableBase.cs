/*
 * Base class for the view models, letting WPF bindings track property changes, per-property
 * validation errors and commands. Errors live in one dictionary keyed by property name, each
 * holding a single-message array. SetError and ClearError change that dictionary and then raise
 * ErrorsChanged, plus PropertyChanged for HasErrors and LastError, so a status line bound to those
 * also refreshes. CreateCommand wraps delegates in a private ICommand whose enabled state is
 * re-queried through the WPF CommandManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    // データバインディング機能を提供するベースクラス
    public abstract class BindableBase : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /***** INotifyPropertyChanged 実装 *****/

        // PropertyChanged イベントハンドラ
        public event PropertyChangedEventHandler PropertyChanged;

        // PropertyChanged イベントを発生させたいときに呼び出す
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With the CallerMemberName default, a call with no argument from a property setter
            // raises the event under that property's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /***** INotifyDataErrorInfo 実装 *****/

        // ErrorsChanged イベントハンドラ
        public event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        // ErrorsChanged イベントを発生させたいときに呼び出す
        protected void OnErrorsChanged([CallerMemberName] string propertyName = "")
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Holds one message per property, in element 0; a key is present only while that property
        /// has an error, which is what HasErrors and ClearError rely on.
        /// </summary>
        private Dictionary<string, string[]> errorBuf = new Dictionary<string, string[]>();

        // エラーをセットする
        protected void SetError(string propertyName, string errorText)
        {
            // A property seen for the first time gets a one-slot array whose element starts as
            // null, so the comparison below treats any non-null text as a change.
            if (!errorBuf.ContainsKey(propertyName))
                errorBuf[propertyName] = new string[1];

            // Setting the same text again fires no events, which avoids redundant re-validation
            // notifications in bound controls.
            if (errorBuf[propertyName][0] != errorText)
            {
                errorBuf[propertyName][0] = errorText;
                OnErrorsChanged(propertyName);
                OnPropertyChanged(nameof(HasErrors));
                OnPropertyChanged(nameof(LastError));
            }
        }

        // エラーをクリアする
        protected void ClearError(string propertyName)
        {
            // Clearing a property with no recorded error is a no-op and raises nothing.
            if (errorBuf.ContainsKey(propertyName))
            {
                errorBuf.Remove(propertyName);
                OnErrorsChanged(propertyName);
                OnPropertyChanged(nameof(HasErrors));
                OnPropertyChanged(nameof(LastError));
            }
        }

        // INotifyDataErrorInfo.GetErrors実装
        public IEnumerable GetErrors(string propertyName)
        {
            // Returns the one-element array, so a bound control sees exactly one message for the
            // property.
            if (errorBuf.ContainsKey(propertyName))
                return errorBuf[propertyName];
            return Enumerable.Empty<string>();
        }

        // エラー一覧の中から最後にセットされたエラーを返す
        public string LastError
        {
            get
            {
                // Takes element 0 of whichever entry the dictionary enumerates last; with no
                // errors it yields an empty string rather than null.
                return errorBuf.Count == 0 ? "" : errorBuf.Last().Value[0];
            }
        }

        // エラー一覧の中にエラーがセットされているかどうかを返す
        public bool HasErrors => errorBuf.Any();

        /***** Command生成 *****/
        protected ICommand CreateCommand(System.Action<object> execute, System.Func<object, bool> canExecute = null)
        {
            return new DelegateCommand(execute, canExecute);
        }

        /// <summary>
        /// Minimal ICommand that forwards Execute and CanExecute to the delegates given at
        /// construction.
        /// </summary>
        private class DelegateCommand : ICommand
        {
            private System.Action<object> execute;
            private System.Func<object, bool> canExecute;

            public DelegateCommand(System.Action<object> execute, System.Func<object, bool> canExecute = null)
            {
                // nullの場合は、例外を返す
                if (execute == null)
                    throw new System.ArgumentException();

                this.execute = execute;
                this.canExecute = canExecute;
            }

            void ICommand.Execute(object parameter)
            {
                execute(parameter);
            }

            bool ICommand.CanExecute(object parameter)
            {
                // With no canExecute delegate the command is always enabled.
                return (canExecute == null) ? true : canExecute(parameter);
            }

            event System.EventHandler ICommand.CanExecuteChanged
            {
                // Rather than raising its own event, the command hooks
                // CommandManager.RequerySuggested, so WPF re-evaluates CanExecute whenever it
                // re-queries commands, for example after user input.
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }
        }
    }
}
