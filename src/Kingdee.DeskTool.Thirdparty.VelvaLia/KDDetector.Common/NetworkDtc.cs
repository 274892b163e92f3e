namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// The switches under HKLM\SOFTWARE\Microsoft\MSDTC\Security (see GetDtcKeyName)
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
