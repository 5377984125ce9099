/*
 * Wraps MessageBox.Show so a caller can build the box with an owner and a default button, show it,
 * and then read the pressed button from Result. The shorter constructor passes
 * MessageBoxResult.None as the default.
 */
using System.Windows;

namespace DM2S
{
    /// <summary>
    /// メッセージボックス（オーナーとデフォルトボタンを指定して表示し、押されたボタンを返す）
    /// </summary>
    public class MsgBoxEx
    {
        private readonly Window owner;
        private readonly string text;
        private readonly MessageBoxButton button;
        private readonly MessageBoxImage icon;
        private readonly MessageBoxResult defaultResult;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public MsgBoxEx(Window owner, string text, MessageBoxButton button, MessageBoxImage icon)
            : this(owner, text, button, icon, MessageBoxResult.None)
        {
        }

        /// <summary>
        /// コンストラクター（デフォルトボタン指定）
        /// </summary>
        public MsgBoxEx(Window owner, string text, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            this.owner = owner;
            this.text = text;
            this.button = button;
            this.icon = icon;
            this.defaultResult = defaultResult;
        }

        /// <summary>
        /// 押されたボタン
        /// </summary>
        public MessageBoxResult Result { get; private set; } = MessageBoxResult.None;

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        public void ShowDialog()
        {
            // The caption is the owner window's title, or empty when there is no owner.
            string caption = owner?.Title ?? "";
            // Without an owner the box is shown unowned. Result stays None until ShowDialog has
            // run.
            Result = owner == null
                ? MessageBox.Show(text, caption, button, icon, defaultResult)
                : MessageBox.Show(owner, text, caption, button, icon, defaultResult);
        }
    }
}
