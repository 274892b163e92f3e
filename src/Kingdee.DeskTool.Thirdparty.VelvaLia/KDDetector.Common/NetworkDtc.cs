namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// Network DTC access settings under HKLM\SOFTWARE\Microsoft\MSDTC\Security
    /// </summary>
    public enum NetworkDtc
    {
        /// <summary>
        /// NetworkDtcAccess
        /// </summary>
        Access,

        /// <summary>
        /// NetworkDtcAccessAdmin
        /// </summary>
        AccessAdmin,

        /// <summary>
        /// NetworkDtcAccessClients
        /// </summary>
        AccessClients,

        /// <summary>
        /// NetworkDtcAccessInbound
        /// </summary>
        AccessInbound,

        /// <summary>
        /// NetworkDtcAccessOutbound
        /// </summary>
        AccessOutbound,

        /// <summary>
        /// NetworkDtcAccessTip
        /// </summary>
        AccessTip,

        /// <summary>
        /// NetworkDtcAccessTransactions
        /// </summary>
        AccessTransactions,

        /// <summary>
        /// DomainControllerState
        /// </summary>
        DomainControllerState,

        /// <summary>
        /// XaTransactions
        /// </summary>
        XaTransactions
    }
}
