using System;

namespace DM2S
{
    // CH接続種別
    public enum ChType
    {
        CInA = 0,   // パルス入力ch
        CInB,       // パルス入力ch
        Rs485,      // RS485接続ch
    }

    // ログ関係↓

    /// <summary>
    /// メイン種類
    /// </summary>
    public enum LogEvent
    {
        None = 0xFF,    // 未定義の場合

        // メイン動作イベント
        System = 0x01,      // 起動/停
        ActOn = 0x02,       // アクティベートON
        ActOff = 0x03,      // アクティベートOFF
        Teiki = 0x04,       // 定周期送信 
        Tuho = 0x05,        //通報
        Data = 0x06,        // データ送信
        Remote = 0x07,      // 遠隔設定
        // IM制御下イベント
        Tm = 0x08,      // IM制御
    }

    /// <summary>
    /// 小種類
    /// </summary>
    public enum LogContent
    {
        // 異常系は0x1000を足す

        EventCancel = 0x00,

        Boot = 0x01,
        ActOn = 0x02,
        ActOff = 0x03,

        UmBootNg = 0x11,

        CInDetect1 = 0x21,  // CIn検知
        CInDetect2 = 0x121, // CIn検知
        CInDetect3 = 0x221, // CIn検知
        CInDetect4 = 0x321, // CIn検知

        CInIgnore1 = 0x22,  // CInパルス幅外・間隔外無視
        CInIgnore2 = 0x122, // CInパルス幅外・間隔外無視
        CInIgnore3 = 0x222, // CInパルス幅外・間隔外無視
        CInIgnore4 = 0x322, // CInパルス幅外・間隔外無視

        MailSendOk = 0x031, // メール送信OK
        MailSendNg = 0x1031,     // メール送信NG
        MailSendRetry = 0x1032,  // メール送信NGリトライ

        MailRecvOk = 0x035, // メール受信OK
        MailRecvNg = 0x1035, // メール受信NG

        RemoteMailNg = 0x1036,   // メール受信ありだが遠隔設定失敗

        TmSyncNg = 0x1041,   // 検索応答NG

        TmDataNg = 0x1042,   // 電源OFF応答・部分応答・異常応答・EQ応答・ACK分BCC不正

        TmMemClearOk = 0X043,   // メモリクリアOK

        TmMemClearNg = 0x1043,   // メモリクリア異常応答NG

        TmIntervalOk = 0x044,   // 測定間隔設定OK

        TmIntervalNg = 0x1044,   // 測定間隔設定異常応答NG

        TmTimeoutRetry = 0x51,  // TIMEOUTエラーリトライ - レスポンス待ち、受信待ちも含む

        TmNoTextRetry = 0x52,   // TEXTなしエラーリトライ - 指令文だけのASK0ところがEQNAKに失敗

        TmNakRetry = 0x53,  // NAKエラーリトライ

        TmBusyRetry = 0x54,  // BUSYエラーリトライ
    }

    /// <summary>
    /// ログ詳細
    /// </summary>
    public enum LogDetail
    {
        ErrUmPowFail = 0x1001,  // CM32 POW応答異常
        ErrUmPowBadAnswer = 0x1002,  // CM32 POW不正応答
        ErrUmPowBadSim = 0x1003,  // CM32 POW不正応答
        ErrUmPowBadAnt = 0x1004,  // CM32 POW不正応答
        ErrUmSyncBadAnswer = 0x1011,  // CM32 不正応答
        ErrUmSyncBadValue = 0x1012,  // CM32 不正設定値
        ErrUmInitBadAnswer = 0x1021,  // CM32 不正応答
        ErrUmCmdBadAnswer = 0x1031,  // CM32 不正応答

        ErrMailNoRcpt = 0x1101,  // 宛先なしエラー　　　　　　　　　　　　　　　　　　　　　　　　　1101　Mail

        ErrSmtpBusy = 0x1111,  // １１１１　ＳＭＴＰ送信ＢＵＳＹ
        ErrSmtpOverSize = 0x1112,  // １１１２　ＳＭＴＰ送信メール過大
        ErrSmtpTimeout = 0x1113,  // １１１３　ＳＭＴＰ送信ＴＩＭＥＯＵＴ
        ErrSmtpTransFail = 0x1114,  // １１１４　ＳＭＴＰ送信不備
        ErrSmtpNetErr = 0x1115,  // １１１５　ＳＭＴＰ送信ネットワークエラー
        ErrSmtpServerErr = 0x1116,  // １１１６　ＳＭＴＰ送信サーバエラー
        ErrSmtpAuthErr = 0x1117,  // １１１７　ＳＭＴＰ認証エラー

        ErrPopFsErr = 0x1121,  // １１２１　ＰＯＰ受信ファイルシステムエラー
        ErrPopNetErr = 0x1122,  // １１２２　ＰＯＰ受信ネットワークエラー
        ErrPopServerErr = 0x1123,  // １１２３　ＰＯＰ受信サーバエラー
        ErrPopAuthErr = 0x1124,  // １１２４　ＰＯＰ認証エラー

        ErrRemoteBadFormat = 0x1131,  // ヘッダ項目エラー・TEXT無しエラー・コマンド単位エラー
        ErrRemoteBadSerialNum = 0x1132,  // 機器番号不一致
        ErrRemoteBadDevice = 0x1133,  // 機器マスタなしエラー
        ErrRemoteBadReply = 0x1134,  // ストアエラー

        ErrTmDiscon = 0x1201,  // 切断処理エラー
        ErrTmRemain = 0x1202,  // 残留エラー
        ErrTmTimeout = 0x1203,  // テーミングエラー
        ErrTmNoText = 0x1204,  // テキストなしエラー
        ErrTmNak = 0x1205,  // NAKエラー
        ErrTmBadCode = 0x1206,  // 不正応答コード（コード漏れ・コードの不整列）
        ErrTmBadBcc = 0x1207,  // BCCエラー
        ErrTmBusy = 0x1208,  // BUSYエラー
        ErrTmBadText = 0x1209,  // テキスト異常（送受なしの終了）
        ErrTmBadCh = 0x120A,  // CH数不正
        ErrTmBadType = 0x120B,  // 種別不正

        ActMode = 0xF01,    // 稼働モード
        SetMode = 0xF00,    // 設定モード

        RemoteTypeSet = 0x1A01,  // 遠隔受信 システム設定
        RemoteTypeGet = 0x1A02,  // 遠隔受信 状態取得
        RemoteTypeLog = 0x1A03,  // 遠隔受信 ログ取得
        RemoteTypeInt = 0x1A04,  // 遠隔受信 時刻要求
        RemoteTypePos = 0x1A05,  // 遠隔受信 メモリ位置要求
    }

    /// <summary>
    /// ログ重要度
    /// </summary>
    public enum LogLv
    {
        Info = 0,
        Error = 1,
    }

    //ログ・測定データ種別
    public enum LogType
    {

        None = 0x01,    // メイン部
        Um = 0x02,      // UMブロック
        Tm = 0x03,      // TMブロック
    }

    //測定データ使用可能ブロック
    public enum TmBlock
    {
        A = 0,  // Aブロック
        B = 1,  // Bブロック
    }

    public enum TmRetCode
    {
        Ok,         // 正常終了
        Error,      // 異常終了
        Discon,     // 電源OFF
    }


    // メール種別
    public enum SettingType
    {
        Teiki = 0,   // 定周期送信
        Tuho,       // 通報
        Data,       // データ送信
        Remote,     // 遠隔確認指令受付
        Other,      // その他
    }

    // メール送信アドレス種別
    public enum AddressType
    {
        To = 1,     // To
        Cc,         // Cc
        Bcc,        // Bcc
    }
}
