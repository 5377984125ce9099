/*
 * Shows pages in a single content area and keeps a stack of the pages they replaced. BackToPrev
 * restores those pages in the reverse order of the Navigate calls.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// ページ表示エリアへのページ遷移を管理するクラス
    /// </summary>
    public class PageManager
    {
        private readonly ContentControl pageArea;
        private readonly Stack<object> history = new Stack<object>();

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="pageArea">ページ表示エリア</param>
        public PageManager(ContentControl pageArea)
        {
            this.pageArea = pageArea;
        }

        /// <summary>
        /// ページを表示し、置き換えたページを履歴に残す
        /// </summary>
        /// <param name="page">表示するページ</param>
        public void Navigate(object page)
        {
            // A page shown in an empty area is not pushed, so the first page shown becomes the
            // bottom that BackToPrev cannot leave.
            if (pageArea.Content != null)
            {
                history.Push(pageArea.Content);
            }
            pageArea.Content = page;
        }

        /// <summary>
        /// ひとつ前のページに戻る（ホームでは何もしない）
        /// </summary>
        public void BackToPrev()
        {
            if (history.Count == 0)
            {
                return;
            }
            // The popped page is shown without being pushed back. Example: Navigate A, B and C,
            // then BackToPrev twice, shows A with an empty history.
            pageArea.Content = history.Pop();
        }
    }
}
