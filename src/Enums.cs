/*
 * Declares three int-backed enums with explicit values: access-point authentication choices,
 * PDPType, and DmRetCode results numbered 0 to 9 with Ok as 0.
 */
namespace DM2S
{
    public enum ApAuthType
    {
        None = 0,
        Pap = 1,
        Chap = 2,
        PapChap = 3,
    }

    public enum PDPType
    {
        Ppp = 0,
        Ip = 1,
    }

    public enum DmRetCode
    {
        Ok = 0,
        NotFound = 1,
        CommErr = 2,
        TxTimeout = 3,
        RxTimeout = 4,
        ResNg = 5,
        ResBusy = 6,
        ResUnknown = 7,
        ResErr = 8,
        ParseErr = 9,
    }
}
