/*
 * Names the MSDTC security switches that the DTC helpers read and write, each selecting its own
 * value under MSDTC\Security.
 */
namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// MSDTC\Security switches (see GetDtcKeyName)
    /// </summary>
    public enum NetworkDtc
    {
        Access,
        AccessAdmin,
        AccessClients,
        AccessInbound,
        AccessOutbound,
        AccessTip,
        AccessTransactions,
        DomainControllerState,
        XaTransactions
    }
}
