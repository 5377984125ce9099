/*
 * Validates text fields and returns an error message, or an empty string when the text passes;
 * callers test the result with == "". CheckMailAddress runs its checks in a fixed order and stops
 * at the first failure, using CheckWideChar along the way. CheckServerName applies only the
 * per-label domain rules.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DM2S
{
    /// <summary>
    /// 文字列チェッククラスです。
    /// </summary>
    public static class TextChecker
    {
        /// <summary>
        ///  最大文字バイト数のチェック
        /// </summary>
        /// <param name="text">チェック対象文字列</param>
        /// <param name="max">文字数最大値</param>
        /// <param name="enc">文字データのエンコーディング</param>
        /// <returns>エラー文字列。問題ない場合は空文字。</returns>
        public static string CheckByteCount(string text, int max, System.Text.Encoding enc)
        {
            // Compares the encoded byte count with max, so a text exactly max bytes long still
            // passes.
            if (enc.GetBytes(text).Length > max) { return "文字数が制限を超えています。"; }
            return "";
        }

        /// <summary>
        /// メールアドレスのチェック
        /// </summary>
        /// <param name="text">文字列</param>
        /// <returns>エラー文字列。問題ない場合は空文字。</returns>
        public static string CheckMailAddress(string text)
        {
            // 空文字は OK
            if (text == "") { return ""; }
            // s collects the reason; at the end, any non-empty reason is prefixed with a common
            // heading.
            string s = "";
            // アットマーク「@」がなかったらエラー。
            if (!text.Contains("@")) { s = "「@」（アットマーク）が使われていません。"; }
            else
            {
                // アットマークが２つ以上あったらエラー。
                if (Regex.IsMatch(text, @".*@.*@.*")) { s = "「@」（アットマーク）が二つ以上使われています。"; }
                else
                {
                    // アットマークで文字列を分割して…
                    var w = text.Split('@');
                    string userName = w[0];
                    string domain = w[1];
                    // アットマークの前か後がなかったらエラー
                    if (userName == "" || domain == "") { s = "「@」（アットマーク）の前後にテキストがありません。"; }
                    else
                    {
                        // 全角の片側でもあったらエラー。
                        s = CheckWideChar(text);
                        // Banned characters are tested only after the wide-character check on the
                        // whole address passes. Only the first banned character found is reported,
                        // so the order of the tests decides which message appears.
                        if (s == "")
                        {
                            // 使用禁止文字をチェック。
                            if (text.Contains(" "))     { s = "使用禁止文字「 」スペースが使われています。"; }
                            else if(text.Contains(","))     { s = "使用禁止文字「,」カンマが使われています。"; }
                            else if(text.Contains(":"))     { s = "使用禁止文字「:」コロンが使われています。"; }
                            else if(text.Contains(";"))     { s = "使用禁止文字「;」セミコロンが使われています。"; }
                            else if(text.Contains("\""))    { s = "使用禁止文字「\"」ダブルクォーテーションが使われています。"; }
                            else if(text.Contains("(") || text.Contains(")")) { s = "使用禁止文字「( )」カッコが使われています。"; }
                            else if(text.Contains("[") || text.Contains("]")) { s = "使用禁止文字「[ ]」角カッコが使われています。"; }
                            else if(text.Contains("<") || text.Contains(">")) { s = "使用禁止文字「< >」大小記号が使われています。"; }
                            // ドメイン部に「.」がなかったらエラー。
                            else if(!domain.Contains(".")) { s = "ドメイン部に「.」ピリオドが使われていません。"; }
                            else
                            {
                                // ドメインアイテムごとに、空でないか、先頭と末尾が「-」でないか、英数字と「-」のみかをチェック
                                string[] arr = domain.Split('.');
                                // Splitting the domain on periods exposes each label. A domain
                                // such as y..z gives "y", "" and "z", and the empty label fails at
                                // once.
                                foreach (var r in arr)
                                {
                                    if (r == "") { s = "ドメイン部がピリオドで終わっているか連続したピリオドがあります。"; break; }
                                    if (r.StartsWith("-")) { s = "ドメインアイテムの先頭に「-」ハイフンが使われています。"; break; }
                                    if (r.EndsWith("-")) { s = "ドメインアイテムの末尾に「-」ハイフンが使われています。"; break; }
                                    // Each label may hold only letters, digits and hyphens. The
                                    // user part before the @ has no such restriction beyond the
                                    // banned characters.
                                    if (Regex.IsMatch(r, @"[^A-Za-z0-9-]"))
                                    {
                                        s = "ドメイン部に英数字と「-」ハイフン以外の文字が使われています。";
                                        break;
                                    }
                                }
                                // Reached only when every label passed; any failure falls through
                                // to the prefixed message below.
                                if (s == "") { return ""; }   // 問題なし。
                            }
                        }
                    }
                }
            }
            return ("メールアドレスが不正です。" + s);
        }

        /// <summary>
        /// サーバー名のチェック
        /// </summary>
        /// <param name="text">文字列</param>
        /// <returns>エラー文字列。問題ない場合は空文字。</returns>
        public static string CheckServerName(string text)
        {
            // 空文字は OK
            if (text == "") { return ""; }
            // Unlike CheckMailAddress, no period is required, so a single label with no dot
            // passes.
            string s = "";
            string[] arr = text.Split('.');
            foreach (var r in arr)
            {
                // A leading or trailing period also yields an empty label and lands here.
                if (r == "") { s = "ドメイン部に連続したピリオドがあります。"; break; }
                if (r.StartsWith("-")) { s = "ドメインアイテムの先頭に「-」ハイフンが使われています。"; break; }
                if (r.EndsWith("-")) { s = "ドメインアイテムの末尾に「-」ハイフンが使われています。"; break; }
                if (Regex.IsMatch(r, @"[^A-Za-z0-9-]"))
                {
                    s = "ドメイン部に英数字と「-」ハイフン以外の文字が使われています。";
                    break;
                }
            }
            if (s == "") { return ""; }   // 問題なし。
            return "サーバー名が不正です。" + s;
        }

        /// <summary>
        /// 全角文字チェック
        /// </summary>
        /// <param name="text">文字列</param>
        /// <returns>エラー文字列。問題ない場合は空文字。</returns>
        public static string CheckWideChar(string text)
        {
            // Shift_JIS encodes half-width characters in one byte and full-width ones in two, so
            // any full-width character makes the byte count exceed the character count.
            if (Encoding.GetEncoding("Shift_JIS").GetByteCount(text) != text.Length) { return "全角文字が使われています"; }
            return "";
        }

    }
}
