// Some checks of this computer; set ConfigInfo.MachineName, UserName and Password for another one.
using Kingdee.DeskTool.Detector.Common;
print(ComputerInfo.GetHostName());
print(ComplusHelper.GetOSVersion()["Version"] + " " + ComplusHelper.GetOSName());
print("DCOM " + ComplusHelper.IsEnabledDCOM());
print("Inbound DTC " + ComplusHelper.AllowDtcAccess(NetworkDtc.AccessInbound));
print("WebSite " + RegistryHelper.GetKDWebConfigValue("WebSite"));
