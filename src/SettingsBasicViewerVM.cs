/*
 * Builds a plain-text summary of the basic settings model for display and offers a command that
 * goes back to the previous page. The constructor renders the text once from Sys.SettingsBasic, so
 * Text is a snapshot and later changes to the settings only show up in a new instance. CreateText
 * writes five sections in a fixed order: periodic notification, alarm report, data sending, remote
 * control and detailed settings. Every helper appends to the single StringBuilder that CreateText
 * passes in.
 */
using System;
using System.Windows.Input;
using System.Text;

namespace DM2S
{
    /// <summary>
    /// 基本設定ビューワVM
    /// </summary>
    public class SettingsBasicViewerVM : BindableBase
    {
        /// <summary>
        /// 作成
        /// </summary>
        public SettingsBasicViewerVM()
        {
            // Text has no setter, so this is the only place its value is produced; the view sees
            // exactly this string for the life of the instance.
            Text = CreateText(Sys.SettingsBasic);

            // BackToPrev ignores the command parameter, so whatever the view binds as a parameter
            // has no effect.
            BackToPrevCommand = CreateCommand(this.BackToPrev, null);
        }

        /// <summary>
        /// ビューワテキスト
        /// </summary>
        public string Text { get; }

        #region Text作成

        /// <summary>
        /// テキスト作成
        /// </summary>
        /// <param name="model">データモデル</param>
        /// <returns></returns>
        private string CreateText(SettingsBasic model)
        {
            var buf = new StringBuilder();

            // 定期通知
            {
                PrintTitle(buf, "定期通知設定");

                PrintItemName(buf, "メール宛先");
                foreach (var rcpt in model.Teiki.MailRecipientList)
                {
                    // Empty recipient slots are skipped but each printed line keeps its own
                    // Number, so numbering can have gaps: with slot 2 empty, only entries 1 and 3
                    // appear.
                    if (rcpt.IsEmpty) continue;

                    PrintMailRecipient(buf, rcpt);
                }
                // This blank line is written even when every recipient is empty, leaving the
                // heading followed directly by an empty line.
                buf.AppendLine();

                PrintItemName(buf, "メール件名");
                buf.AppendLine(model.Teiki.MailContent.Subject);
                buf.AppendLine();

                PrintItemName(buf, "メール本文");
                buf.AppendLine(model.Teiki.MailContent.Body);
                buf.AppendLine();

                PrintItemName(buf, "定期通知実行時刻");
                // AppendFormat does not end the line, hence the AppendLine that follows; an hour
                // of 7 prints as "7時".
                buf.AppendFormat("{0}時", model.Teiki.TeikiHour);
                buf.AppendLine();
            }

            // Two blank lines separate each section from the next one.
            buf.AppendLine();
            buf.AppendLine();

            // 警報通報
            {
                PrintTitle(buf, "警報通報設定");

                PrintItemName(buf, "メール宛先");
                foreach (var rcpt in model.Tuho.MailRecipientList)
                {
                    if (rcpt.IsEmpty) continue;

                    // Alarm recipients use PrintTuhoRecipient, which adds the group prefix and the
                    // channel-link map that the other sections lack.
                    PrintTuhoRecipient(buf, rcpt);
                }
                buf.AppendLine();

                // Each content entry yields a subject block and a body block labelled with its
                // channel number, for example "◆ メール件名 CH=1".
                foreach (var content in model.Tuho.MailContentList)
                {
                    PrintItemName(buf, "メール件名 CH=" + content.Number);
                    buf.AppendLine(content.Subject);
                    buf.AppendLine();

                    PrintItemName(buf, "メール本文 CH=" + content.Number);
                    buf.AppendLine(content.Body);
                    buf.AppendLine();
                }

                PrintItemName(buf, "接点入力判定時間");
                // The F1 format always shows one decimal place in the current culture, so a value
                // of 1 prints as "1.0秒".
                buf.AppendFormat("{0:F1}秒", model.Tuho.CInTime);
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "接点連続入力最小間隔");
                buf.AppendFormat("{0}秒", model.Tuho.CInSpan);
                buf.AppendLine();
            }

            buf.AppendLine();
            buf.AppendLine();

            // データ送信
            {
                PrintTitle(buf, "データ送信設定");

                PrintItemName(buf, "メール宛先");
                foreach (var rcpt in model.Data.MailRecipientList)
                {
                    if (rcpt.IsEmpty) continue;

                    PrintMailRecipient(buf, rcpt);
                }
                buf.AppendLine();

                PrintItemName(buf, "データ送信インターバル");
                buf.AppendLine(model.Data.Interval.GetText());
                buf.AppendLine();

                PrintItemName(buf, "基準時刻");
                buf.AppendFormat("{0}時", model.Data.BaseHour);
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "メール送信ログ");
                // The flag only chooses between the words "残す" (keep) and "残さない" (do not keep).
                if (model.Data.IsUseLog)
                    buf.Append("残す");
                else
                    buf.Append("残さない");
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "メモリ初期化個数");
                foreach (var max in model.Data.MemMaxList)
                {
                    // {1, 5} right-aligns the value in five characters, so Number 2 and Value 300
                    // print as "CH2 =   300".
                    buf.AppendFormat("CH{0} = {1, 5}", max.Number, max.Value);
                    buf.AppendLine();
                }
            }

            buf.AppendLine();
            buf.AppendLine();

            // 遠隔制御
            {
                PrintTitle(buf, "遠隔制御設定");

                PrintItemName(buf, "メール受信インターバル");
                buf.AppendLine(model.Remote.Interval.GetText());
                buf.AppendLine();

                PrintItemName(buf, "基準時刻");
                buf.AppendFormat("{0}時", model.Remote.BaseHour);
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "端末識別名");
                buf.AppendLine(model.Remote.DeviceName);
            }

            buf.AppendLine();
            buf.AppendLine();

            // 詳細設定
            {
                PrintTitle(buf, "詳細設定");
                PrintItemName(buf, "リトライ回数");
                buf.AppendFormat("{0}回", model.Other.RetryMax);
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "電源電圧低下しきい値");
                buf.AppendFormat("{0:F1}V", model.Other.BattLimit);
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "通信待ち時間");
                buf.AppendFormat("{0:F1}秒", model.Other.DelayTime);
                buf.AppendLine();
                buf.AppendLine();

                PrintItemName(buf, "時計オフセット");
                buf.AppendFormat("{0:F1}秒", model.Other.OffsetTime);
                buf.AppendLine();
            }

            // Five blank lines pad the end of the text after the last section.
            buf.AppendLine();
            buf.AppendLine();
            buf.AppendLine();
            buf.AppendLine();
            buf.AppendLine();

            return buf.ToString();
        }

        /// <summary>
        /// メール宛先の印字
        /// </summary>
        /// <param name="buf">バッファ</param>
        /// <param name="rcpt">メール宛先</param>
        private void PrintMailRecipient(StringBuilder buf, MailRecipient rcpt)
        {
            // Produces "Number=Type:Address" on one line, followed by the note indented two spaces
            // on the next line.
            buf.AppendFormat("{0}=", rcpt.Number);
            buf.Append(rcpt.AddressType.GetText());
            buf.Append(":");
            buf.Append(rcpt.MailAddress);
            buf.AppendLine();
            buf.Append("  ");
            buf.Append(rcpt.Note);
            buf.AppendLine();
        }

        /// <summary>
        /// 警報通報先の印字
        /// </summary>
        /// <param name="buf">バッファ</param>
        /// <param name="rcpt">メール宛先</param>
        private void PrintTuhoRecipient(StringBuilder buf, MailRecipient rcpt)
        {
            // The prefix joins group and number, so group 2, number 3 gives "2-3=".
            buf.AppendFormat("{0}-{1}=", rcpt.Group, rcpt.Number);
            buf.Append(rcpt.AddressType.GetText());
            buf.Append(":");
            buf.Append(rcpt.MailAddress);
            buf.AppendLine();
            buf.Append("  CH:");
            // Writes one entry per channel link: a linked channel prints its number and an
            // unlinked one prints "_", so with links on 1 and 3 of four channels the line reads
            // "CH:1_3_". Multi-digit numbers take more than one character, so positions no longer
            // line up.
            foreach (var ch in rcpt.ChLinkList)
            {
                if (ch.IsLink)
                    buf.Append(ch.Number);
                else
                    buf.Append("_");
            }
            buf.AppendLine();
            buf.Append("  ");
            buf.Append(rcpt.Note);
            buf.AppendLine();
        }

        /// <summary>
        /// タイトルの印刷
        /// </summary>
        /// <param name="buf">バッファ</param>
        /// <param name="title">タイトル</param>
        private void PrintTitle(StringBuilder buf, string title)
        {
            // Frames the title between two rows of '=' so that each section stands out.
            buf.AppendLine("=======================================");
            buf.AppendLine("【 " + title + " 】");
            buf.AppendLine("=======================================");
        }

        /// <summary>
        /// 項目名の印刷
        /// </summary>
        /// <param name="buf">バッファ</param>
        /// <param name="name">項目名</param>
        private void PrintItemName(StringBuilder buf, string name)
        {
            // Only the heading is written here; each caller appends the value on the following
            // line(s).
            buf.AppendLine("◆ " + name);
        }
        #endregion

        #region コマンド
        /// <summary>
        /// 前設定画面へ戻る
        /// </summary>
        public ICommand BackToPrevCommand { get; private set; }

        /// <summary>
        /// 前設定画面へ戻る
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void BackToPrev(Object parameter)
        {
            // Navigation is delegated entirely to Sys.PageManager; this view model keeps no page
            // state of its own.
            Sys.PageManager.BackToPrev();
        }
        #endregion
    }
}
