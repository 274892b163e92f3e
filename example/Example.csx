// Checks of this computer; for another, set ConfigInfo.MachineName, UserName and Password first.
using Kingdee.DeskTool.Detector.Common;
print(ComputerInfo.GetHostName() + ", " + ComplusHelper.GetOSName());
print("DCOM " + ComplusHelper.IsEnabledDCOM());
print("WebSite " + RegistryHelper.GetKDWebConfigValue("WebSite"));
