/*
 * Runs a line-based text command protocol with a device over a serial port and returns each
 * outcome in the RetCode and NgCode properties instead of throwing. Connect probes the saved port,
 * and then every other port the system reports, until one answers the HL greeting. The nested
 * feature classes build command strings and call back into the private helpers of the owning
 * instance, and most of their calls go through ExecCmd, which allows up to three attempts. A
 * request flows SendCmd, then WriteText, then ReadText. All commands share one port and those two
 * properties with no locking, so they run one at a time and their results must be read right after
 * each call.
 */
using System;
using System.IO.Ports;
using System.Text;

namespace DM2S
{
    /// <summary>
    /// DM-2とのコマンド通信機能
    /// </summary>
    public class DmCmd
    {
        /// <summary>
        /// ポートオブジェクト
        /// </summary>
        SerialPort port;

        /// <summary>
        /// ログオブジェクト
        /// </summary>
        DebugLog dbg;

        /// <summary>
        /// 接続中のポート名
        /// </summary>
        public string PortName { get; private set; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdSys Sys { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdTeiki Teiki { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdTuho Tuho { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdData Data { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdRemote Remote { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdSmtp Smtp { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdPop Pop { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdAp Ap { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdLog Log { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdTm Tm { get; }

        /// <summary>
        /// クライアント機能のインスタンス
        /// </summary>
        public DmCmdUm Um { get; }

        /// <summary>
        /// DebugLogオブジェクト
        /// </summary>
        public DebugLog DebugLog { get { return dbg; } }

        /// <summary>
        /// 戻り値
        /// </summary>
        public DmRetCode RetCode { get; private set; }

        /// <summary>
        /// NG応答時のコード
        /// </summary>
        public int NgCode { get; private set; }

        /// <summary>
        /// RxTimeoutの標準値
        /// </summary>
        readonly int RxTimeoutDefault = 1000;

        /// <summary>
        /// 機能のインスタンスを初期化
        /// </summary>
        public DmCmd()
        {
            // Each feature object gets this instance, so its methods use the private helpers and
            // share the one port, RetCode and NgCode; none of them holds a port of its own.
            Sys = new DmCmdSys(this);
            Teiki = new DmCmdTeiki(this);
            Tuho = new DmCmdTuho(this);
            Data = new DmCmdData(this);
            Remote = new DmCmdRemote(this);
            Smtp = new DmCmdSmtp(this);
            Pop = new DmCmdPop(this);
            Ap = new DmCmdAp(this);
            Log = new DmCmdLog(this);
            Tm = new DmCmdTm(this);
            Um = new DmCmdUm(this);
            // The feature constructors shown only store the reference and never touch dbg, so
            // creating the log last is harmless for them.
            dbg = new DebugLog();
        }

        /// <summary>
        /// 画面とDM-2を接続する
        /// </summary>
        /// <param name="portName">使用するポート名</param>
        public void Connect(string portName)
        {
            // Every connect attempt is written to the debug log first, so a failed port search can
            // be followed step by step in the saved log.
            dbg.AddLine("Connect(" + portName + ")");

            // Calling Connect again releases the earlier port through Disconnect, which also
            // clears the reference, so a fresh SerialPort is built below.
            if (port != null)
            {
                dbg.AddLine("port != null");
                Disconnect();
            }

            // NewLine "\r\n" is what WriteLine appends and ReadLine splits on, so every command
            // and reply must be a single CRLF-terminated line; this is why mail bodies pass
            // through EncodeCrLf. ReadTimeout is only a starting value, because ReadText
            // overwrites it on every read.
            port = new SerialPort()
            {
                BaudRate = 38400,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                Handshake = Handshake.None,
                WriteTimeout = 2000,
                ReadTimeout = RxTimeoutDefault,
                NewLine = "\r\n",
                Encoding = Encoding.UTF8,
            };

            // まずは保存しているポート名を確認
            if (!CheckPort(portName))
            {
                // 現在のシステムに登録されているシリアルポート名
                string[] names = SerialPort.GetPortNames();
                // Reached only when the saved port did not answer; every other port name the
                // system reports is then probed in order until one responds.
                bool found = false;

                // The saved name is skipped because it has just failed; the comparison ignores
                // case, so "com3" and "COM3" count as the same port.
                foreach (string name in names)
                {
                    // portNameの文字列と大文字小文字を無視して等しいか調べる
                    if (name.Equals(portName, StringComparison.OrdinalIgnoreCase))
                        continue;

                    // A successful CheckPort leaves the port open and records PortName, so the
                    // search stops at the first port whose device answers.
                    if (CheckPort(name))
                    {
                        found = true;
                        break;
                    }
                }

                // On NotFound the port object stays assigned but closed, PortName keeps its
                // earlier value, and the log is saved before returning.
                if (!found)
                {
                    RetCode = DmRetCode.NotFound;
                    dbg.AddLine("NotFound");
                    dbg.Save();
                    return;
                }
            }
            // Reached when either the saved port or a searched port answered; Hello had already
            // left RetCode Ok in both cases.
            RetCode = DmRetCode.Ok;
        }

        /// <summary>
        /// PORT接続確認を行う
        /// </summary>
        /// <param name="portName"></param>
        /// <returns>TRUE時は応答を確認</returns>
        bool CheckPort(string portName)
        {
            // The same SerialPort object is reused for every probe; only its name changes between
            // attempts.
            dbg.AddLine("CheckPort(" + portName + ")");
            port.PortName = portName;

            // A port that is already open is refused here instead of being probed a second time.
            if(port.IsOpen)
            {
                dbg.AddLine("port.IsOpen = TRUE");
                return false;
            }

            try
            {
                // Open fails for a port that is missing or held by another program; any exception
                // counts as no device and is only logged.
                port.Open();
            }
            catch(Exception)
            {
                dbg.AddLine("port.Open() = Fail");
                return false;
            }
            // A 500 ms pause follows opening, before the first HL is sent.
            System.Threading.Thread.Sleep(500);
            // A silent port costs about 1.3 s here: 500 ms before Hello, two attempts of 20 ms
            // plus 200 ms each, a 200 ms pause between them, and 200 ms after closing.
            Hello();

            // Hello leaves RetCode Ok only when the reply matched the greeting exactly; on success
            // the port stays open for every later command.
            if (RetCode == DmRetCode.Ok)
            {
                PortName = portName;
                return true;
            }
            // After a failed probe the port is closed and there is a 200 ms wait before the caller
            // tries the next name on the same object.
            port.Close();
            System.Threading.Thread.Sleep(200);
            return false;
        }

        /// <summary>
        /// ポートを解放する
        /// </summary>
        public void Disconnect()
        {
            // Pending bytes are dropped in both directions before closing, so nothing left from
            // the last command carries over.
            try
            {
                port.DiscardInBuffer();
                port.DiscardOutBuffer();

                port.Close();
                // The reference is cleared only on this path, which is what lets the next Connect
                // build a new port.
                port = null;
                dbg.AddLine("Disconnect()");
            }
            catch(Exception exp)
            {
                // On the error path, for instance when the port was already closed after a
                // NotFound search, the message is logged, Close is retried with any exception
                // swallowed, and port keeps its reference.
                dbg.AddLine("Disconnect() Error");
                dbg.AddLine(exp.Message);
                try
                {
                    port.Close();
                }
                catch (Exception)
                {
                }
            }
            // The log is saved on every Disconnect, including the one Connect makes before opening
            // a new port.
            dbg.Save();

            // A 200 ms pause follows the release before any new port is opened.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// HelloコマンドでDM-2に接続中か確認
        /// </summary>
        void Hello()
        {
            // Hello allows at most two attempts, each waiting 200 ms for a tab-prefixed reply to
            // "HL".
            int count = 0;
            string text;
            while (true)
            {
                // Before the retry, stale bytes from the failed attempt are discarded, so a late
                // reply to the first HL is not read as the answer to the second.
                if(0 < count)
                {
                    port.DiscardInBuffer();
                    port.DiscardOutBuffer();
                    System.Threading.Thread.Sleep(200);
                }
                text = GetText("HL", 200);
                if (RetCode == DmRetCode.Ok)
                    break;
                dbg.AddLine(RetCode.ToString());
                // After the second failure the last failure code, such as RxTimeout, stays in
                // RetCode, and CheckPort treats that as no device.
                if (++count == 2)
                    return;
            }

            // A reply in the right form must also equal the expected greeting exactly; any other
            // text gives ParseErr, so a different device that answers HL is rejected.
            if (text != "This is AldeTro DM-2")
            {
                RetCode = DmRetCode.ParseErr;
                return;
            }
        }

        /// <summary>
        /// コマンドを実行する。失敗したときは最大3回まで試す
        /// </summary>
        /// <param name="cmdFunc"></param>
        /// <returns></returns>
        object ExecCmd(Func<object> cmdFunc)
        {
            // cmdFunc is the whole request including parsing, and it reports failure only by
            // setting RetCode, because setter lambdas return null even on success. Example: a
            // timeout on the first two attempts and Ok on the third returns the third result, with
            // two failure codes logged.
            object retObj;
            int count= 0;
            while(true)
            {
                // Retries discard both buffers and wait 500 ms, so a delayed reply to the failed
                // attempt is not taken as the answer to the next one.
                if(0 < count)
                {
                    port.DiscardInBuffer();
                    port.DiscardOutBuffer();
                    System.Threading.Thread.Sleep(500);
                }
                retObj = cmdFunc();
                // Success is judged by RetCode, never by the returned object.
                if (RetCode == DmRetCode.Ok)
                    break;
                dbg.AddLine(RetCode.ToString());
                // After the third failure null is returned with the last failure code left in
                // RetCode; the wrappers turn this null into "", 0, false, null or an enum default.
                if (++count == 3)
                    return null;
            }
            return retObj;
        }

        /// <summary>
        /// OK応答を期待するコマンドを実行する
        /// </summary>
        /// <param name="cmd"></param>
        void SetText(string cmd, int rxtimeout) 
        {
            // Any reply line that does not start with "OK" goes through the NG classification in
            // ReadText; the reply text is discarded and only RetCode tells the result.
            SendCmd(cmd, "OK", rxtimeout);
        }

        /// <summary>
        /// Get文字数列を文字列として取得する
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        string GetText(string cmd, int rxtimeout)
        {
            // Value replies start with a tab, which is used as the wait prefix and then removed by
            // dropping exactly the first character; "\t110" gives "110", and a bare "\t" gives "".
            string line = SendCmd(cmd, "\t", rxtimeout);
            if (RetCode != DmRetCode.Ok)
                return "";

            return line.Substring(1, line.Length - 1);
        }

        /// <summary>
        /// Get整数を整数を取得
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        int GetInt(string cmd, int rxtimeout)
        {
            // Example: "\t25" gives 25, while "\tabc" sets ParseErr and gives 0, which ExecCmd
            // then retries.
            string text = GetText(cmd, rxtimeout);
            if (RetCode != DmRetCode.Ok)
                return 0;

            int value;
            // A real reply of 0 and a failure both return 0, so only RetCode tells them apart.
            if (!int.TryParse(text, out value))
            {
                RetCode = DmRetCode.ParseErr;
                return 0;
            }

            RetCode = DmRetCode.Ok;
            return value;
        }

        /// <summary>
        /// 単一の終結コードを期待するコマンド送信
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="waitText"></param>
        /// <returns></returns>
        string SendCmd(string cmd, string waitText, int rxtimeout)
        {
            // A single expected prefix is wrapped in a one-element array for the list overload.
            return SendCmd(cmd, new string[] { waitText } , rxtimeout);
        }

        /// <summary>
        /// 終結コードの持つ返答を期待するコマンド送信
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="waitTextList"></param>
        /// <returns></returns>
        string SendCmd(string cmd, string[] waitTextList, int rxtimeout)
        {
            // A 20 ms pause comes before every write, so back-to-back commands, including ExecCmd
            // retries, are spaced apart.
            System.Threading.Thread.Sleep(20);
            // WriteText resets RetCode and NgCode, so a failure from an earlier command never
            // carries into this one.
            WriteText(cmd);
            if (RetCode != DmRetCode.Ok)
                return "";

            // On any failure "" is returned, never null, so callers can test RetCode first and
            // still have a usable string.
            string line = ReadText(waitTextList, rxtimeout);
            if (RetCode != DmRetCode.Ok)
                return "";

            return line;
        }

        /// <summary>
        /// コマンド文字列送信
        /// </summary>
        /// <param name="cmd"></param>
        void WriteText(string cmd)
        {
            // This reset makes NgCode describe only the current command; Tm.CheckTmErr relies on
            // that.
            NgCode = 0;
            RetCode = DmRetCode.Ok;
            try
            {
                // WriteLine appends "\r\n"; a write that cannot finish within WriteTimeout (2000
                // ms) becomes TxTimeout, and any other exception, such as writing to a closed
                // port, becomes CommErr.
                port.WriteLine(cmd);
                dbg.AddLine(">> " + cmd);
            }
            catch (TimeoutException)
            {
                RetCode = DmRetCode.TxTimeout;
                return;
            }
            catch (Exception)
            {
                RetCode = DmRetCode.CommErr;
                return;
            }
        }

        /// <summary>
        /// 応答文受信
        /// </summary>
        /// <returns></returns>
        string ReadText(string waitText, int rxtimeout)
        {
            // A single expected prefix is wrapped in a one-element array for the list overload.
            return ReadText(new string[] { waitText }, rxtimeout);
        }

        /// <summary>
        /// 応答文を受信する
        /// </summary>
        /// <returns></returns>
        string ReadText(string[] waitTextList, int rxtimeout)
        {
            string line;
            RetCode = DmRetCode.Ok;

            // ReadTimeout is set to the same limit as the polling loop, so ReadLine waiting for
            // the rest of a line is bounded as well.
            port.ReadTimeout = rxtimeout;
            // Lines starting with "- " are logged and skipped, and reading goes on until some
            // other line arrives.
            do
            {
                try
                {
                    // startTime is taken again on every pass of the outer loop, so each skipped "-
                    // " line starts a fresh wait; with rxtimeout 3000 and two such lines, the
                    // total wait can reach about 9 s.
                    DateTime startTime = DateTime.Now;
                    // BytesToRead is polled every 10 ms, and the call gives up with RxTimeout once
                    // more than rxtimeout ms pass with nothing received.
                    while (port.BytesToRead == 0)
                    {
                        TimeSpan ts = DateTime.Now - startTime;
                        if (rxtimeout < ts.TotalMilliseconds)
                        {
                            RetCode = DmRetCode.RxTimeout;
                            return "";
                        }
                        System.Threading.Thread.Sleep(10);
                    }

                    // The 50 ms pause after the first byte gives the rest of the line time to
                    // arrive; ReadLine then waits up to ReadTimeout for the CRLF.
                    System.Threading.Thread.Sleep(50);
                    line = port.ReadLine();
                    dbg.AddLine("<< " + line);
                }
                catch (TimeoutException)
                {
                    // ReadLine throws TimeoutException when the CRLF does not arrive in time, and
                    // that is reported the same way as no data at all.
                    RetCode = DmRetCode.RxTimeout;
                    return "";
                }
                catch (Exception)
                {
                    // Any other read error, such as a closed port, becomes CommErr.
                    RetCode = DmRetCode.CommErr;
                    return "";
                }
            } while (line.StartsWith("- "));

            // Prefixes are tried in list order and the first match returns the whole line with its
            // prefix kept; Log.ReadLine passes both "\t" and "OK" this way.
            foreach (string waitText in waitTextList)
            {
                if (line.StartsWith(waitText))
                {
                    RetCode = DmRetCode.Ok;
                    return line;
                }
            }

            // Any other line is a failure; NgCode is cleared again so that only an "NG:<number>"
            // line sets it.
            Func<DmRetCode> funcNGCheck = () =>
            {
                NgCode = 0;
                if (line.StartsWith("BUSY"))
                    return DmRetCode.ResBusy;

                if(line.StartsWith("UNKNOWN"))
                    return DmRetCode.ResUnknown;

                if(line.StartsWith("NG"))
                {
                    // Example: "NG:90" splits into "NG" and "90", giving NgCode 90 and ResNg; "NG"
                    // alone or "NG:x" give ResNg with NgCode 0, and "NG:12:abc" uses only the
                    // second field, 12.
                    string[] words = line.Split(':');
                    if (2 > words.Length)
                        return DmRetCode.ResNg;
                    int dm2s_code;
                    if (!int.TryParse(words[1], out dm2s_code)) 
                        return DmRetCode.ResNg;

                    NgCode = dm2s_code;
                    return DmRetCode.ResNg;
                }

                // Any other unexpected line, such as a reply left over from an earlier command,
                // also counts as ResNg with NgCode 0.
                return DmRetCode.ResNg;
            };

            // Every failed read returns "", and the classified code is left in RetCode.
            RetCode = funcNGCheck();
            return "";
        }

        /// <summary>
        /// メール本文→送信用に改行を変換
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        string EncodeCrLf(string src)
        {
            // Each CRLF pair becomes "%~", so a multi-line body is sent as one protocol line;
            // "a\r\nb" is sent as "a%~b", and a lone CR or LF is left unchanged.
            return src.Replace("\r\n", "%~");
        }

        /// <summary>
        /// 受信メール本文を改行へ変換
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        string DecodeCrLf(string src)
        {
            // This reverses EncodeCrLf on text read back, so "a%~b" becomes "a\r\nb".
            return src.Replace("%~", "\r\n");
        }

        /// <summary>
        /// アクセスポイント機能
        /// </summary>
        public class DmCmdAp
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdAp(DmCmd dm)
            {
                // The methods below wrap one command each in ExecCmd; nested classes can reach the
                // private helpers and RetCode setter of the owning instance.
                this.dm = dm;
            }

            #region アクセスポイント
            // Ap.GetName
            public string GetApName()
            {
                // A null failure result becomes "", so an empty name and a failed read look the
                // same to the caller; only dm.RetCode tells them apart.
                return (string)dm.ExecCmd(() => { return dm.GetText("Ap.GetName", dm.RxTimeoutDefault); }) ?? "";
            }
            // Ap.SetName
            public void SetApName(string value)
            {
                // The value is inserted as is after "="; the lambda always returns null, so the
                // outcome is only in RetCode.
                dm.ExecCmd(() => { dm.SetText(String.Format("Ap.SetName={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Ap.GetPDPType
            public PDPType GetPDPType()
            {
                Func<object> funcGetPDPType = () =>
                {
                    string cmd = "Ap.GetPDPType";
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    // The reply text must be a value that PDPTypeExt knows; anything else sets
                    // ParseErr, which ExecCmd retries like any other failure.
                    if (!PDPTypeExt.IsDefined(vStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    return PDPTypeExt.GetEnum(vStr);
                };

                object retObj = dm.ExecCmd(funcGetPDPType);
                // After three failures PDPType.Ip is returned, the same as a genuine Ip reply, so
                // RetCode must be checked.
                return (retObj == null) ? PDPType.Ip : (PDPType)retObj;
            }
            // Ap.SetPDPType
            public void SetPDPType(PDPType value)
            {
                // The setting is sent as the numeric value of the enum, while reading relies on
                // PDPTypeExt to convert the reply text.
                dm.ExecCmd(() => { dm.SetText(String.Format("Ap.SetPDPType={0}", (int)value), dm.RxTimeoutDefault); return null; });
            }
            // Ap.GetAuth
            public ApAuthType GetAuthType()
            {
                Func<object> funcApAuth = () =>
                {
                    string cmd = "Ap.GetAuth";
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    if (!ApAuthTypeExt.IsDefined(vStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    return ApAuthTypeExt.GetEnum(vStr);
                };

                object retObj = dm.ExecCmd(funcApAuth);
                // After three failures ApAuthType.None is returned, which is indistinguishable
                // from a real None without RetCode.
                return (retObj == null) ? ApAuthType.None : (ApAuthType)retObj;
            }
            // Ap.SetAuth
            public void SetAuthType(ApAuthType value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Ap.SetAuth={0}", (int)value), dm.RxTimeoutDefault); return null; });
            }
            // Ap.GetUser
            public string GetUser()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Ap.GetUser", dm.RxTimeoutDefault); }) ?? "";
            }
            // Ap.SetUser
            public void SetUser(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Ap.SetUser={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Ap.GetPass
            public string GetPass()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Ap.GetPass", dm.RxTimeoutDefault); }) ?? "";
            }
            // Ap.SetPass
            public void SetPass(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Ap.SetPass={0}", value), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// POP機能
        /// </summary>
        public class DmCmdPop
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdPop(DmCmd dm)
            {
                // All commands here follow the Ap pattern: getters through ExecCmd with "" or 0 on
                // failure, setters returning only through RetCode.
                this.dm = dm;
            }

            #region コマンド
            // Pop.GetServerName
            public string GetServerName()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Pop.GetServerName", dm.RxTimeoutDefault); }) ?? "";
            }
            // Pop.SetServerName
            public void SetServerName(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Pop.SetServerName={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Pop.GetPort
            public int GetPort()
            {
                // ExecCmd returns the int boxed by GetInt, or null after three failures, which
                // becomes 0.
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Pop.GetPort", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Pop.SetPort
            public void SetPort(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Pop.SetPort={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Pop.GetUser
            public string GetUser()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Pop.GetUser", dm.RxTimeoutDefault); }) ?? "";
            }
            // Pop.SetUser
            public void SetUser(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Pop.SetUser={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Pop.GetPass
            public string GetPass()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Pop.GetPass", dm.RxTimeoutDefault); }) ?? "";
            }
            // Pop.SetPass
            public void SetPass(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Pop.SetPass={0}", value), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// リモート機能
        /// </summary>
        public class DmCmdRemote
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdRemote(DmCmd dm)
            {
                // Interval settings are sent as enum numbers and read back through
                // RemoteIntervalExt, like the Ap enum settings.
                this.dm = dm;
            }

            #region コマンド
            // Rmt.GetInterval
            public RemoteInterval GetInterval()
            {
                Func<object> funcRemoteIntervalValue = () =>
                {
                    string vStr = dm.GetText("Rmt.GetInterval", dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    if (!RemoteIntervalExt.IsDefined(vStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    return RemoteIntervalExt.GetEnum(vStr);
                };

                object retObj = dm.ExecCmd(funcRemoteIntervalValue);
                // After three failures RemoteInterval.H001 is returned as the default.
                return (retObj == null) ? RemoteInterval.H001 : (RemoteInterval)retObj;
            }
            // Rmt.SetInterval
            public void SetInterval(RemoteInterval value)
            {
                // The enum is sent as its integer value.
                dm.ExecCmd(() => { dm.SetText(String.Format("Rmt.SetInterval={0}", (int)value), dm.RxTimeoutDefault); return null; });
            }
            // Rmt.GetBaseHour
            public int GetBaseHour()
            {
                // A failed read and a base hour of 0 both return 0; only RetCode distinguishes
                // them.
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Rmt.GetBaseHour", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Rmt.SetBaseHour
            public void SetBaseHour(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Rmt.SetBaseHour={0}", value), dm.RxTimeoutDefault); return null; });
            }

            // Rmt.GetDevName
            public string GetDeviceName()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Rmt.GetDevName", dm.RxTimeoutDefault); }) ?? "";
            }
            // Rmt.SetDevName
            public void SetDeviceName(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Rmt.SetDevName={0}", value), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// ログ機能
        /// </summary>
        public class DmCmdLog
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdLog(DmCmd dm)
            {
                // GetCount, Clear and ReadStart retry through ExecCmd, but ReadLine sends its
                // single request with no retry.
                this.dm = dm;
            }

            #region コマンド
            // Log.GetCount
            public int GetCount()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Log.GetCount", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Log.Clear
            public void Clear()
            {
                dm.ExecCmd(() => { dm.SetText("Log.Clear", dm.RxTimeoutDefault); return null; });
            }
            // Log.Start
            public void ReadStart()
            {
                // ReadLine sends no Start command itself; each ReadLine call sends
                // "Log.GetLog=Prev" and returns one entry.
                dm.ExecCmd(() => { dm.SetText("Log.Start=Tail", dm.RxTimeoutDefault); return null; });
            }
            // Log.GetLog
            public string ReadLine(out bool isEnd)
            {
                isEnd = false;
                // Both a tab line (an entry) and an "OK" line (no more entries) count as success
                // here.
                string line = dm.SendCmd("Log.GetLog=Prev", new string[] { "\t", "OK" }, dm.RxTimeoutDefault);
                // A failure returns "" with isEnd still false, so a read loop has to check RetCode
                // as well as isEnd to stop.
                if (dm.RetCode != DmRetCode.Ok)
                    return "";

                // Example: "\tentry text" gives "entry text" with isEnd false; "OK" gives "" with
                // isEnd true.
                if(line.StartsWith("OK"))
                {
                    dm.RetCode = DmRetCode.Ok;
                    isEnd = true;
                    return "";
                }

                return line.Substring(1, line.Length - 1);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// SMTP機能
        /// </summary>
        public class DmCmdSmtp
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdSmtp(DmCmd dm)
            {
                // Mail server settings go through ExecCmd; the two flags travel as integers 1 and
                // 0.
                this.dm = dm;
            }

            #region コマンド
            // Smtp.GetFrom
            public string GetFrom()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Smtp.GetFrom", dm.RxTimeoutDefault); }) ?? "";
            }
            // Smtp.SetFrom
            public void SetFrom(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetFrom={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Smtp.GetServerName
            public string GetServerName()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Smtp.GetServerName", dm.RxTimeoutDefault); }) ?? "";
            }
            // Smtp.SetServerName
            public void SetServerName(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetServerName={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Smtp.GetPort
            public int GetPort()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Smtp.GetPort", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Smtp.SetPort
            public void SetPort(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetPort={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Smtp.GetAuth
            public bool GetIsUseAuth()
            {
                // The lambda turns the integer reply into a bool, any non-zero value meaning true;
                // on a failed read ExecCmd ignores that value and yields null, which becomes
                // false.
                return (bool)(dm.ExecCmd(() => { return dm.GetInt("Smtp.GetAuth", dm.RxTimeoutDefault) != 0; }) ?? false);
            }
            // Smtp.SetAuth
            public void SetIsUseAuth(bool value)
            {
                // true is sent as 1 and false as 0, matching the non-zero test in GetIsUseAuth.
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetAuth={0}", value ? 1 : 0), dm.RxTimeoutDefault); return null; });
            }
            // Smtp.GetUser
            public string GetUser()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Smtp.GetUser", dm.RxTimeoutDefault); }) ?? "";
            }
            // Smtp.SetUser
            public void SetUser(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetUser={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Smtp.GetPass
            public string GetPass()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Smtp.GetPass", dm.RxTimeoutDefault); }) ?? "";
            }
            // Smtp.SetPass
            public void SetPass(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetPass={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Smtp.GetUsePopAuth
            public bool GetIsUsePopUser()
            {
                // Read the same way as GetIsUseAuth: non-zero means true, and failure after three
                // attempts gives false.
                return (bool)(dm.ExecCmd(() => { return dm.GetInt("Smtp.GetUsePopAuth", dm.RxTimeoutDefault) != 0; }) ?? false);
            }
            // Smtp.SetUsePopAuth
            public void SetIsUsePopUser(bool value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Smtp.SetUsePopAuth={0}", value ? 1 : 0), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// システム機能
        /// </summary>
        public class DmCmdSys
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdSys(DmCmd dm)
            {
                // Device-wide commands; all retry through ExecCmd, and only Sys.Init uses a longer
                // reply timeout.
                this.dm = dm;
            }

            #region コマンド
            // Sys.Init
            public void InitEeprom()
            {
                // Sys.Init waits up to 3000 ms for OK instead of the 1000 ms default.
                dm.ExecCmd(() => { dm.SetText("Sys.Init", 3000); return null; });
            }
            // Sys.GetVer
            public string GetVersion()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Sys.GetVer", dm.RxTimeoutDefault); }) ?? "";
            }
            // Sys.GetCal
            public DateTime GetCalendar()
            {
                Func<object> funcCalDateTime = () =>
                {
                    string vStr = dm.GetText("Sys.GetCal", dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    DateTime v;
                    // The reply carries a two-digit year, so "20" is prepended before parsing to
                    // give a four-digit year; text that still does not parse sets ParseErr.
                    if (!DateTime.TryParse("20" + vStr, out v))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    return v;
                };

                object retObj = dm.ExecCmd(funcCalDateTime);
                // After three failures a fixed fallback DateTime is returned instead of throwing.
                return (retObj == null) ? new DateTime(2000,1,1,0,0,0) : (DateTime)retObj;
            }
            // Sys.CalBatt
            public void CalibrateBattValue()
            {
                dm.ExecCmd(() => { dm.SetText("Sys.CalBatt", dm.RxTimeoutDefault); return null; });
            }
            // Sys.GetBatt
            public int GetBattValue()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Sys.GetBatt", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Sys.GetActMode
            public bool GetIsActMode()
            {
                // Any non-zero reply means the mode is on.
                return (bool)(dm.ExecCmd(() => { return dm.GetInt("Sys.GetActMode", dm.RxTimeoutDefault) != 0; }) ?? false);
            }
            // Sys.GetCh
            public DmChState GetCh(int ch)
            {
                Func<object> func = () =>
                {
                    // The channel number is sent after "=", and a new DmChState is built on every
                    // attempt, so a failed parse leaves no partial state behind.
                    string cmd = String.Format("Sys.GetCh={0}", ch);
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    DmChState chst = new DmChState();
                    // Parsing is left to DmChState.ImportText; a false result becomes ParseErr,
                    // which ExecCmd retries.
                    if(!chst.ImportText(vStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    return chst;
                };
                object retObj = dm.ExecCmd(func);
                // Returns null after three failures, so callers must handle a missing channel
                // state.
                return (retObj == null) ? null : (DmChState)retObj;
            }
            // Sys.GetRetryMax
            public int GetRetryMax()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Sys.GetRetryMax", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Sys.SetRetryMax
            public void SetRetryMax(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Sys.SetRetryMax={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Sys.GetBattLimit
            public int GetBattLimit()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Sys.GetBattLimit", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Sys.SetBattLimit
            public void SetBattLimit(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Sys.SetBattLimit={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Sys.GetDelayTime
            public int GetDelayTime()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Sys.GetDelayTime", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Sys.SetDelayTime
            public void SetDelayTime(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Sys.SetDelayTime={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Sys.GetOffsetTime
            public int GetOffsetTime()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Sys.GetOffsetTime", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Sys.SetOffsetTime
            public void SetOffsetTime(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Sys.SetOffsetTime={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Sys.GetSerialNum
            public string GetSerialNum()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Sys.GetSerialNum", dm.RxTimeoutDefault); }) ?? "";
            }
            // Sys.SetSerialNum
            public void SetSerialNum(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Sys.SetSerialNum={0}", value), dm.RxTimeoutDefault); return null; });
            }

            #endregion
            #endregion
        }

        /// <summary>
        /// データ送信機能
        /// </summary>
        public class DmCmdData
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdData(DmCmd dm)
            {
                // Recipient lists, send interval, base hour, log flag and per-channel memory
                // settings for data sending.
                this.dm = dm;
            }

            #region コマンド
            // Data.GetRcpt
            public MailRecipient GetRcpt(int index)
            {
                Func<object> func = () =>
                {
                    string cmd = String.Format("Data.GetRcpt={0}", index);
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    // At most three parts are split off, so commas in the note survive; "A,B,C,D"
                    // gives type "A", address "B" and note "C,D".
                    string[] vList = vStr.Split(new[] { ',' }, 3);
                    // Fewer than three fields, such as a reply with no commas, is a ParseErr.
                    if (vList.Length < 3)
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    string addrTypeStr = vList[0];
                    string mailAddr = vList[1];
                    string mailNote = vList[2];

                    // The type field must be a value AddressTypeExt knows before it is converted.
                    if (!AddressTypeExt.IsDefined(addrTypeStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }
                    AddressType at = AddressTypeExt.GetEnum(addrTypeStr);

                    // The index stored in the recipient is the one requested, not a value read
                    // from the reply.
                    return new MailRecipient(index, mailAddr, at, mailNote);
                };

                object vObj = dm.ExecCmd(func);
                return (vObj == null) ? null : (MailRecipient)vObj;
            }
            // Data.SetRcpt
            public void SetRcpt(int index, MailRecipient rcpt)
            {
                dm.ExecCmd(() =>
                {
                    // Fields are sent as "index,type,address,note", with the address type as its
                    // enum number.
                    string cmd = String.Format("Data.SetRcpt={0},{1},{2},{3}",
                        index, (int)rcpt.AddressType, rcpt.MailAddress, rcpt.Note);
                    dm.SetText(cmd, dm.RxTimeoutDefault);
                    return null;
                });
            }
            // Data.GetInterval
            public DataInterval GetInterval()
            {
                Func<object> funcInterval = () =>
                {
                    string cmd = "Data.GetInterval";
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    if (!DataIntervalExt.IsDefined(vStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    return DataIntervalExt.GetEnum(vStr);
                };

                object retObj = dm.ExecCmd(funcInterval);
                // After three failures DataInterval.H001 is returned as the default.
                return (retObj == null) ? DataInterval.H001 : (DataInterval)retObj;
            }
            // Data.SetInterval
            public void SetInterval(DataInterval value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Data.SetInterval={0}", (int)value), dm.RxTimeoutDefault); return null; });
            }
            // Data.GetBaseHour
            public int GetBaseHour()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Data.GetBaseHour", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Data.SetBaseHour
            public void SetBaseHour(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Data.SetBaseHour={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Data.GetIsUseLog
            public bool GetIsUseLog()
            {
                // Any non-zero reply means logging is on.
                return (bool)(dm.ExecCmd(() => { return dm.GetInt("Data.GetIsUseLog", dm.RxTimeoutDefault) != 0; }) ?? false);
            }
            // Data.SetIsUseLog
            public void SetIsUseLog(bool value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Data.SetIsUseLog={0}", value ? 1 : 0), dm.RxTimeoutDefault); return null; });
            }
            // Data.GetMemMax
            public int GetMemMax(int ch)
            {
                // The channel number goes into the command, and the boxed int from GetInt, or null
                // on failure, comes back through ExecCmd.
                Func<object> func = () => { return dm.GetInt(String.Format("Data.GetMemMax={0}", ch), dm.RxTimeoutDefault); };
                object retObj = dm.ExecCmd(func);
                return (retObj == null) ? 0 : (int)retObj;
            }
            // Data.SetMemMax
            public void SetMemMax(int ch, int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Data.SetMemMax={0},{1}", ch, value), dm.RxTimeoutDefault); return null; });
            }
            // Data.GetMemPos
            public int GetMemPos(int ch, string block)
            {
                // The block text is inserted as is between the channel and the end of the command.
                Func<object> func = () => { return dm.GetInt(String.Format("Data.GetMemPos={0},{1}", ch, block), dm.RxTimeoutDefault); };
                object retObj = dm.ExecCmd(func);
                return (retObj == null) ? 0 : (int)retObj;
            }
            // Data.SetMemPos
            public void SetMemPos(int ch, string block, int value)
            {
                // Sent as "ch,block,value" after "=".
                dm.ExecCmd(() => { dm.SetText(String.Format("Data.SetMemPos={0},{1},{2}", ch, block, value), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion
        }


        /// <summary>
        /// 定時通報機能
        /// </summary>
        public class DmCmdTeiki
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdTeiki(DmCmd dm)
            {
                // Scheduled-report settings; recipients use the same three-field format as
                // DmCmdData, and the body passes through the CRLF encoding.
                this.dm = dm;
            }

            #region コマンド
            // Teiki.GetRcpt
            public MailRecipient GetRcpt(int index)
            {
                Func<object> func = () =>
                {
                    string cmd = String.Format("Teiki.GetRcpt={0}", index);
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    // Same split as Data.GetRcpt: type, address, then the rest of the line as
                    // note.
                    string[] vList = vStr.Split(new[] { ',' }, 3);
                    if (vList.Length < 3)
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    string addrTypeStr = vList[0];
                    string mailAddr = vList[1];
                    string mailNote = vList[2];

                    if (!AddressTypeExt.IsDefined(addrTypeStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }
                    AddressType at = AddressTypeExt.GetEnum(addrTypeStr);

                    return new MailRecipient(index, mailAddr, at, mailNote);
                };

                object vObj = dm.ExecCmd(func);
                return (vObj == null) ? null : (MailRecipient)vObj;
            }
            // Teiki.SetRcpt
            public void SetRcpt(int index, MailRecipient rcpt)
            {
                dm.ExecCmd(() =>
                {
                    // Sent as "index,type,address,note" with the type as its enum number.
                    string cmd = String.Format("Teiki.SetRcpt={0},{1},{2},{3}", 
                        index, (int)rcpt.AddressType, rcpt.MailAddress, rcpt.Note);
                    dm.SetText(cmd, dm.RxTimeoutDefault);
                    return null;
                });
            }
            // Teiki.GetSubj
            public string GetSubject()
            {
                return (string)dm.ExecCmd(() => { return dm.GetText("Teiki.GetSubj", dm.RxTimeoutDefault); }) ?? "";
            }
            // Teiki.SetSubj
            public void SetSubject(string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Teiki.SetSubj={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Teiki.GetBody
            public string GetBody()
            {
                // Decoding runs after ExecCmd, so "%~" in the stored body becomes CRLF; a failure
                // gives "".
                return dm.DecodeCrLf((string)dm.ExecCmd(() => { return dm.GetText("Teiki.GetBody", dm.RxTimeoutDefault); }) ?? "");
            }
            // Teiki.SetBody
            public void SetBody(string value)
            {
                // The body is encoded inside the lambda, so every retry sends the same single-line
                // text.
                dm.ExecCmd(() => { dm.SetText(String.Format("Teiki.SetBody={0}", dm.EncodeCrLf(value)), dm.RxTimeoutDefault); return null; });
            }
            // Teiki.GetHour
            public int GetTeikiHour()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Teiki.GetHour", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Teiki.SetHour
            public void SetTeikiHour(int value)
            {
                // The hour is sent as a plain integer.
                dm.ExecCmd(() => { dm.SetText(String.Format("Teiki.SetHour={0}", value), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion

        }

        /// <summary>
        /// 双方向通報機能
        /// </summary>
        public class DmCmdTm
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;

            /// <summary>
            /// 標準受信タイムアウト
            /// </summary>
            readonly int RxTimeout = 3000;

            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdTm(DmCmd dm)
            {
                // Session commands here bypass ExecCmd, so each is sent once with no retry, and
                // after each, CheckTmErr turns any NG code into TmRetCode.
                this.dm = dm;
            }

            #region コマンド
            // Tm.Login
            public void Login(int tmnum)
            {
                string cmd = String.Format("Tm.Login={0}", tmnum);
                // Login waits up to 15000 ms for OK; the other commands use RxTimeout, 3000 ms.
                dm.SetText(cmd, 15000);
                CheckTmErr();
            }
            // Tm.Logout
            public void Logout()
            {
                string cmd = "Tm.Logout";
                dm.SetText(cmd, RxTimeout);
                CheckTmErr();
            }
            // Tm.CmdA
            public void CmdA()
            {
                string cmd = "Tm.CmdA";
                dm.SetText(cmd, RxTimeout);
                CheckTmErr();
            }
            // Tm.CmdN
            public void CmdN()
            {
                string cmd = "Tm.CmdN";
                dm.SetText(cmd, RxTimeout);
                CheckTmErr();
            }
            // Tm.CmdP
            public string CmdP(TmBlock block, TmStatusInfo s)
            {
                string cmd = "Tm.CmdP=";
                // Block A sends "A" and any other block sends "B".
                cmd += (block == TmBlock.A) ? "A" : "B";
                string res = dm.GetText(cmd, RxTimeout);
                // CheckTmErr runs first; an "NG:<n>" reply leaves RetCode Ok but TmRetCode not Ok,
                // so the second test catches it.
                CheckTmErr();
                if (dm.RetCode != DmRetCode.Ok)
                    return "";
                if (TmRetCode != TmRetCode.Ok)
                    return "";
                // ImportProperty fills s from the reply; if it rejects the text, TmRetCode becomes
                // Error and "" is returned, otherwise the raw value without its tab.
                if (!s.ImportProperty(res, block))
                {
                    TmRetCode = TmRetCode.Error;
                    return "";
                }
                return res;
            }
            //Tm.CmdTH
            public string CmdTH(TmBlock block, TmStatusInfo s){
                string cmd = "Tm.CmdTH=";
                cmd += (block == TmBlock.A) ? "A" : "B";
                string res = dm.GetText(cmd, RxTimeout);
                CheckTmErr();
                if (dm.RetCode != DmRetCode.Ok)
                    return "";
                if (TmRetCode != TmRetCode.Ok)
                    return "";
                // Same flow as CmdP, but the reply is parsed by ImportHeader instead.
                if (!s.ImportHeader(res, block))
                {
                    TmRetCode = TmRetCode.Error;
                    return "";
                }
                return res;
            }
            #endregion

            /// <summary>
            /// Tm機能の戻り値
            /// </summary>
            public TmRetCode TmRetCode { get; private set; }

            /// <summary>
            /// コマンド実行後にTm検査
            /// </summary>
            private void CheckTmErr()
            {
                // NgCode 0 covers an OK reply but also timeouts and write errors, since WriteText
                // clears it; then TmRetCode is Ok while RetCode holds, for example, RxTimeout, so
                // callers must check both.
                if (dm.NgCode == 0)
                {
                    TmRetCode = TmRetCode.Ok;
                    return;
                }
                switch (dm.NgCode)
                {
                    // Code 90 maps to Discon and every other non-zero code to Error.
                    case 90: TmRetCode = TmRetCode.Discon; break;
                    default: TmRetCode = TmRetCode.Error; break;
                }
                // After an NG reply with a code, RetCode is forced back to Ok, so that outcome
                // appears only in TmRetCode.
                dm.RetCode = DmRetCode.Ok;
            }
            #endregion
        }

        /// <summary>
        /// 情報伝達機能
        /// </summary>
        public class DmCmdTuho
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdTuho(DmCmd dm)
            {
                // Alert settings; recipients carry an extra hexadecimal field that is turned into
                // a ChLinkList.
                this.dm = dm;
            }

            #region コマンド
            // Tuho.GetRcpt
            public MailRecipient GetRcpt(int index)
            {
                Func<object> func = () =>
                {
                    string cmd = String.Format("Tuho.GetRcpt={0}", index);
                    string vStr = dm.GetText(cmd, dm.RxTimeoutDefault);
                    if (dm.RetCode != DmRetCode.Ok)
                        return null;

                    // Four fields are split off, so commas stay in the note; "A,B,C,D,E" gives
                    // note "D,E".
                    string[] vList = vStr.Split(new[] { ',' }, 4);
                    if (vList.Length < 4)
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    string addrTypeStr = vList[0];
                    string bitCodeStr = vList[1];
                    string mailAddr = vList[2];
                    string mailNote = vList[3];

                    if (!AddressTypeExt.IsDefined(addrTypeStr))
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }
                    AddressType at = AddressTypeExt.GetEnum(addrTypeStr);

                    uint bitCode;
                    try
                    {
                        // Convert.ToUInt32 with base 16 accepts an optional "0x" prefix, the form
                        // SetRcpt writes, so "0x0012" gives 18; text that is not hex or does not
                        // fit 32 bits throws and becomes ParseErr.
                        bitCode = Convert.ToUInt32(bitCodeStr, 16);
                    }
                    catch (Exception)
                    {
                        dm.RetCode = DmRetCode.ParseErr;
                        return null;
                    }

                    // The parsed bits are handed to a new ChLinkList, which travels with the
                    // recipient.
                    ChLinkList ll = new ChLinkList();
                    ll.ImportBitCode(bitCode);

                    return new MailRecipient(index, mailAddr, at, mailNote, ll);
                };

                object vObj = dm.ExecCmd(func);
                return (vObj == null) ? null : (MailRecipient)vObj;
            }
            // Tuho.SetRcpt
            public void SetRcpt(int index, MailRecipient rcpt)
            {
                dm.ExecCmd(() =>
                {
                    uint bitCode = rcpt.ChLinkList.ExportBitCode();

                    // The bits are written as "0x" plus at least four uppercase hex digits; index
                    // 3, type 1 and bits 18 give "Tuho.SetRcpt=3,1,0x0012," followed by address
                    // and note, and 0x10000 prints five digits.
                    string cmd = String.Format("Tuho.SetRcpt={0},{1},0x{2,0:X4},{3},{4}",
                        index, (int)rcpt.AddressType, bitCode, rcpt.MailAddress, rcpt.Note);
                    dm.SetText(cmd, dm.RxTimeoutDefault);
                    return null;
                });
            }
            // Tuho.GetSubj
            public string GetSubject(int ch)
            {
                // The command is built once outside the lambda, so every retry sends the same
                // string.
                string cmd = String.Format("Tuho.GetSubj={0}", ch);
                return (string)dm.ExecCmd(() => { return dm.GetText(cmd, dm.RxTimeoutDefault); }) ?? "";
            }
            // Tuho.SetSubj
            public void SetSubject(int ch, string value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Tuho.SetSubj={0},{1}", ch, value), dm.RxTimeoutDefault); return null; });
            }
            // Tuho.GetBody
            public string GetBody(int ch)
            {
                string cmd = String.Format("Tuho.GetBody={0}", ch);
                // The per-channel body is decoded after ExecCmd, and a failure gives "".
                return dm.DecodeCrLf((string)dm.ExecCmd(() => { return dm.GetText(cmd, dm.RxTimeoutDefault); }) ?? "");
            }
            // Tuho.SetBody
            public void SetBody(int ch, string value)
            {
                // The body is encoded inside the lambda, so "a\r\nb" is sent as "a%~b" on each
                // attempt.
                dm.ExecCmd(() => { dm.SetText(String.Format("Tuho.SetBody={0},{1}", ch, dm.EncodeCrLf(value)), dm.RxTimeoutDefault); return null; });
            }
            // Tuho.GetCInTime
            public int GetCInTime()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Tuho.GetCInTime", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Tuho.SetCInTime
            public void SetCInTime(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Tuho.SetCInTime={0}", value), dm.RxTimeoutDefault); return null; });
            }
            // Tuho.GetCInSpan
            public int GetCInSpan()
            {
                return (int)(dm.ExecCmd(() => { return dm.GetInt("Tuho.GetCInSpan", dm.RxTimeoutDefault); }) ?? 0);
            }
            // Tuho.SetCInSpan
            public void SetCInSpan(int value)
            {
                dm.ExecCmd(() => { dm.SetText(String.Format("Tuho.SetCInSpan={0}", value), dm.RxTimeoutDefault); return null; });
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Umコマンドのメソッドを含む
        /// </summary>
        public class DmCmdUm
        {
            #region フィールド
            /// <summary>
            /// DmCmdオブジェクト
            /// </summary>
            DmCmd dm;
            #endregion

            #region メソッド
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="dm"></param>
            public DmCmdUm(DmCmd dm)
            {
                // Long-running commands here block the calling thread for up to two minutes while
                // a one-second timer raises Progress; none of them retry.
                this.dm = dm;
            }

            /// <summary>
            /// アンテナのチェックを行う
            /// </summary>
            public void StartAntCheck()
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread while this thread
                // waits in SetText, so Progress handlers must not assume the UI thread; sec counts
                // ticks, so the fifth event carries 5.
                System.Timers.Timer timer = new System.Timers.Timer(1000);
                int sec = 0;
                timer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
                {
                    OnProgress(this, "POWON", ++sec);
                };

                string cmd = "Um.StartAntCheck";
                // The timer starts before the command is sent, so the elapsed count includes the
                // write.
                timer.Start();
                // SetText waits up to 100000 ms for OK, with no ExecCmd retry; the result is only
                // in dm.RetCode.
                dm.SetText(cmd, 100000);
                // The timer stops after the wait returns, whether it succeeded or failed.
                timer.Stop();
            }

            /// <summary>
            /// アンテナのチェックを終了させる
            /// </summary>
            public void StopAntCheck()
            {
                System.Timers.Timer timer = new System.Timers.Timer(1000);
                int sec = 0;
                timer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
                {
                    OnProgress(this, "POWOFF", ++sec);
                };

                string cmd = "Um.StopAntCheck";
                timer.Start();
                // The stop command allows up to 60000 ms for its OK reply.
                dm.SetText(cmd, 60000);
                timer.Stop();
            }

            /// <summary>
            /// 初期化を実施する
            /// </summary>
            public void Init()
            {
                System.Timers.Timer timer = new System.Timers.Timer(1000);
                // status is captured by the timer lambda, so each tick reports the current stage:
                // "" until the write succeeded, then POWON, CMD and POWOFF; sec keeps counting
                // across stages.
                string status = "";
                int sec = 0;
                timer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
                {
                    OnProgress(this, status, ++sec);
                };
                
                string cmd = "Um.Init";
                timer.Start();
                dm.WriteText(cmd);
                // Each stage runs only if the previous one left RetCode Ok; the first failure
                // skips the rest and leaves its code for the caller.
                if (dm.RetCode == DmRetCode.Ok)
                {
                    status = "POWON";
                    // Only RetCode matters here; the returned line is discarded, and any "- " line
                    // skipped by ReadText restarts this stage's 100 s wait.
                    dm.ReadText("INFO:1", 100000);

                    if (dm.RetCode == DmRetCode.Ok)
                    {
                        status = "CMD";
                        // The second marker must arrive within 3000 ms after the first.
                        dm.ReadText("INFO:2", 3000);

                        if (dm.RetCode == DmRetCode.Ok)
                        {
                            status = "POWOFF";
                            // The final OK may take up to 70000 ms.
                            dm.ReadText("OK", 70000);
                        }
                    }
                }
                timer.Stop();
            }

            /// <summary>
            /// 通信に使用する回線番号を取得する
            /// </summary>
            /// <returns></returns>
            public string[] GetCNum()
            {
                string retStr = "";
                // Runs the same staged wait as Init, but the last stage expects a tab-prefixed
                // value line instead of OK.
                System.Timers.Timer timer = new System.Timers.Timer(1000);
                string status = "";
                int sec = 0;
                timer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
                {
                    OnProgress(this, status, ++sec);
                };

                timer.Start();
                dm.WriteText("Um.GetCNum");
                if (dm.RetCode == DmRetCode.Ok)
                {
                    status = "POWON";
                    // The first marker may take up to 120000 ms to arrive.
                    dm.ReadText("INFO:1", 120000);

                    if (dm.RetCode == DmRetCode.Ok)
                    {
                        status = "CMD";
                        dm.ReadText("INFO:2", 3000);

                        if (dm.RetCode == DmRetCode.Ok)
                        {
                            status = "POWOFF";
                            // The last stage waits up to 120000 ms and keeps the tab-prefixed line
                            // for parsing below.
                            retStr = dm.ReadText("\t", 120000);
                        }
                    }
                }
                timer.Stop();

                // A failure in any stage returns null, with the failure code in dm.RetCode.
                if (dm.RetCode != DmRetCode.Ok)
                    return null;

                // The leading tab is dropped and the rest split on commas; the result is padded or
                // cut to exactly three entries, so "\tA,B" gives "A", "B", "" and "\tA,B,C,D"
                // gives "A", "B", "C".
                string[] vs = retStr.Substring(1).Split(',');
                string[] rets = new string[3];
                for (int i = 0; i < rets.Length; i++)
                {
                    if (i < vs.Length)
                    {
                        rets[i] = vs[i];
                    }
                    else
                    {
                        rets[i] = "";
                    }
                }

                return rets;
            }

            /// <summary>
            /// Um.GetCNum コマンドの取得状況を返すイベント
            /// </summary>
            public event ProgressHandler Progress;

            /// <summary>
            /// Um.GetCNum の取得状態をイベントで送信する
            /// </summary>
            /// <param name="status"></param>
            /// <param name="sec"></param>
            private void OnProgress(object sender, string status, int sec)
            {
                // Raised by all four Um methods, not only GetCNum, on the timer thread; with no
                // subscribers the null-conditional call does nothing.
                Progress?.Invoke(sender, status, sec);
            }

            /// <summary>
            /// Um.GetCNum の取得進捗状態を知りたい側のイベントプロトコル
            /// </summary>
            /// <param name="status"></param>
            /// <param name="sec"></param>
            public delegate void ProgressHandler(object sender, string status, int sec);

            #endregion
        }
    }
}
