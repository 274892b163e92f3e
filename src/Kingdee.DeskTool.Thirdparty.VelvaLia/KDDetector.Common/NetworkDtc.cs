namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// Network DTC access settings under HKLM\SOFTWARE\Microsoft\MSDTC\Security (see GetDtcKeyName)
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
