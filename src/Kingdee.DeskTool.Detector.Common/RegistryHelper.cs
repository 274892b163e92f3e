/*
 * Reads and writes registry values, either on this machine through Microsoft.Win32 or on another
 * machine through the WMI StdRegProv class in root\default. ConfigInfo supplies the target machine
 * name, the credentials and whether the target is local. The local methods open a subkey under a
 * given RegistryKey root. The remote methods build a new management scope on each call, turn a
 * RegistryHive into StdRegProv's numeric hive value, and pick the StdRegProv method name from the
 * RegistryValueKind. GetKDWebConfigValue sits on top and chooses the local or remote read by
 * ConfigInfo.IsLocalHost.
 */
using Microsoft.Win32;
using System;
using System.Management;

namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// All members are static and the class has no fields, so the only shared input is ConfigInfo,
    /// which is read at call time by the remote and WebConfig methods.
    /// </summary>
    public class RegistryHelper
    {
        #region 本地注册表操作
        /// <summary>
        /// 获取注册表节点值--本机
        /// </summary>
        /// <param name="rootKey">例：Registry.LocalMachine</param>
        /// <param name="subKeyName">例：SOFTWARE\KINGDEE\WebConfig</param>
        /// <returns></returns>
        public static object GetLocalSubKeyValue(RegistryKey rootKey, string subKeyName)
        {
            try
            {
                // OpenSubKey without a writable flag opens the key read-only and returns null when
                // the path does not exist.
                RegistryKey rk = rootKey.OpenSubKey(subKeyName);
                if (rk != null)
                {
                    // Returns the full path of the opened key, not a value inside it; for example,
                    // LocalMachine with SOFTWARE\X gives HKEY_LOCAL_MACHINE\SOFTWARE\X.
                    return rk.Name;
                }
                // A missing subkey gives an empty string rather than null, so callers can test for
                // empty instead of null.
                return "";
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception with the same message, so callers
                // can only catch Exception and must look at InnerException for the original type;
                // every method here does the same.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 读取本地注册表键值
        /// </summary>
        /// <param name="rootKey"></param>
        /// <param name="subKeyName">注册表SubKey</param>
        /// <param name="key">注册表key</param>
        /// <returns></returns>
        public static object GetLocalRegistryValue(RegistryKey rootKey, string subKeyName, string key)
        {
            try
            {
                RegistryKey rk = rootKey.OpenSubKey(subKeyName);
                if (rk != null)
                {
                    // The second argument makes a missing value name come back as an empty string;
                    // an existing value comes back in its stored type, such as int for DWord or
                    // string[] for MultiString.
                    return rk.GetValue(key, "");
                }
                return "";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 设置本地注册表键值
        /// </summary>
        /// <param name="rootKey">根节点</param>
        /// <param name="subKeyName">注册表subKey</param>
        /// <param name="keyName">keyName</param>
        /// <param name="keyValue">keyValue</param>
        /// <param name="valueKind">RegistryValueKind</param>
        public static void SetLocalRegistryValue(RegistryKey rootKey, string subKeyName, string keyName, object keyValue, RegistryValueKind valueKind)
        {
            try
            {
                // The true argument opens the key for writing; a missing subkey means nothing is
                // written and no error is raised.
                RegistryKey rk = rootKey.OpenSubKey(subKeyName, true);
                if (rk != null)
                {
                    // SetValue creates the value if it is absent and overwrites it otherwise; it
                    // throws if keyValue cannot be stored as valueKind.
                    rk.SetValue(keyName, keyValue, valueKind);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion

        #region 远程注册表操作
        /// <summary>
        /// 读取远程注册表键值
        /// </summary>
        /// <param name="rootKey">根节点</param>
        /// <param name="subKeyName">注册表SubKey</param>
        /// <param name="keyName">注册表keyName</param>
        /// <param name="rvKind">RegistryValueKind</param>
        /// <returns>远程注册表值</returns>
        public static object GetRemoteRegistryValue(RegistryHive rootKey, string subKeyName, string keyName, RegistryValueKind rvKind)
        {
            object curvalue = null;
            try
            {
                // A new scope and class object are built on every call, so a change to ConfigInfo
                // takes effect on the next read.
                ConnectionOptions options = new ConnectionOptions();
                options.Username = ConfigInfo.UserName;
                options.Password = ConfigInfo.Password;
                // Builds the namespace path from the machine name; for example, MachineName srv1
                // gives \\srv1\root\default.
                ManagementScope scope = new ManagementScope(@"\\" + ConfigInfo.MachineName + @"\root\default", options);
                ManagementClass registry = new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
                //参考：http://msdn.microsoft.com/en-us/library/windows/desktop/aa390788(v=vs.85).aspx
                object enumKey = (uint)0x80000002;
                // The hive starts as the value the switch pairs with LocalMachine, so any
                // RegistryHive not listed falls back to LocalMachine; StdRegProv takes the hive as
                // a uint, hence the casts.
                switch (rootKey)
                {
                    case RegistryHive.ClassesRoot:
                        enumKey = (uint)0x80000000;
                        break;
                    case RegistryHive.CurrentConfig:
                        enumKey = (uint)0x80000005;
                        break;
                    case RegistryHive.CurrentUser:
                        enumKey = (uint)0x80000001;
                        break;
                    case RegistryHive.DynData:
                        enumKey = (uint)0x80000006;
                        break;
                    case RegistryHive.LocalMachine:
                        enumKey = (uint)0x80000002;
                        break;
                    case RegistryHive.PerformanceData:
                        enumKey = (uint)0x80000004;
                        break;
                    case RegistryHive.Users:
                        enumKey = (uint)0x80000003;
                        break;
                }
                //获取RegistryValueKind类型
                string methodName = "";
                // Only five kinds map to a StdRegProv getter; QWord, Unknown and every other kind
                // return an empty string before any WMI call is made.
                switch (rvKind)
                {
                    case RegistryValueKind.Binary:
                        methodName = "GetBinaryValue";
                        break;
                    case RegistryValueKind.DWord:
                        methodName = "GetDWORDValue";
                        break;
                    case RegistryValueKind.ExpandString:
                        methodName = "GetExpandedStringValue";
                        break;
                    case RegistryValueKind.MultiString:
                        methodName = "GetMultiStringValue";
                        break;
                    case RegistryValueKind.String:
                        methodName = "GetStringValue";
                        break;
                    case RegistryValueKind.QWord: //不支持该类型
                    case RegistryValueKind.Unknown: //不支持该类型
                    default:
                        return "";
                }

                // StdRegProv getters take the hive, subkey name and value name as inputs and write
                // the result to a fourth, out argument. InvokeMethod copies that out value back
                // into this array, which is why the array is kept in a variable and index 3 is
                // read afterwards.
                object[] parameters = new object[]
                {
                    enumKey, subKeyName, keyName, null
                };
                registry.InvokeMethod(methodName, parameters);
                // A null at index 3, such as when nothing was written back, becomes an empty
                // string, matching what the local read returns for a missing value.
                if (parameters[3] != null)
                {
                    curvalue = parameters[3];
                }
                else
                {
                    curvalue = "";
                }
                return curvalue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 设置远程注册表值
        /// </summary>
        /// <param name="rootKey">根节点</param>
        /// <param name="subKeyName">注册表子Key</param>
        /// <param name="keyName">注册表Key</param>
        /// <param name="keyValue">注册表Value</param>
        /// <param name="valueKind">RegistryValueKind</param>
        public static void SetRemoteRegistryValue(RegistryHive rootKey, string subKeyName, string keyName, object keyValue, RegistryValueKind valueKind)
        {
            try
            {
                // Same connection setup and hive translation as GetRemoteRegistryValue; a change
                // to one should be mirrored in the other.
                ConnectionOptions options = new ConnectionOptions();
                options.Username = ConfigInfo.UserName;
                options.Password = ConfigInfo.Password;
                ManagementScope scope = new ManagementScope(@"\\" + ConfigInfo.MachineName + @"\root\default", options);
                ManagementClass registry = new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
                //参考：http://msdn.microsoft.com/en-us/library/windows/desktop/aa390788(v=vs.85).aspx
                object enumKey = (uint)0x80000002;
                switch (rootKey)
                {
                    case RegistryHive.ClassesRoot:
                        enumKey = (uint)0x80000000;
                        break;
                    case RegistryHive.CurrentConfig:
                        enumKey = (uint)0x80000005;
                        break;
                    case RegistryHive.CurrentUser:
                        enumKey = (uint)0x80000001;
                        break;
                    case RegistryHive.DynData:
                        enumKey = (uint)0x80000006;
                        break;
                    case RegistryHive.LocalMachine:
                        enumKey = (uint)0x80000002;
                        break;
                    case RegistryHive.PerformanceData:
                        enumKey = (uint)0x80000004;
                        break;
                    case RegistryHive.Users:
                        enumKey = (uint)0x80000003;
                        break;
                }
                //获取RegistryValueKind类型
                string methodName = "";
                // Picks the StdRegProv setter for the kind; keyValue is passed through as the
                // fourth argument unchanged, so it has to be something WMI accepts for that
                // setter's value type.
                switch (valueKind)
                {
                    case RegistryValueKind.Binary:
                        methodName = "SetBinaryValue";
                        break;
                    case RegistryValueKind.DWord:
                        methodName = "SetDWORDValue";
                        break;
                    case RegistryValueKind.ExpandString:
                        methodName = "SetExpandedStringValue";
                        break;
                    case RegistryValueKind.MultiString:
                        methodName = "SetMultiStringValue";
                        break;
                    case RegistryValueKind.String:
                        methodName = "SetStringValue";
                        break;
                }
                object[] parameters = new object[]
                {
                    enumKey, subKeyName, keyName, keyValue
                };
                registry.InvokeMethod(methodName, parameters);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion

        /// <summary>
        /// 获得webConfig值
        /// </summary>
        /// <param name="key">键名</param>
        /// <returns>根据键名返回值</returns>
        public static string GetKDWebConfigValue(string key)
        {
            try
            {
                // IsLocalHost decides the path: the local read goes straight to the registry,
                // while the remote one goes through WMI and always asks for a String value.
                if (ConfigInfo.IsLocalHost)
                {
                    // Both branches read the WebConfig subkey of LocalMachine, and a missing key
                    // or value yields an empty string in either branch. ToString turns the object
                    // result into the returned string, so a DWord of 5 read locally comes back as
                    // "5".
                    return GetLocalRegistryValue(Registry.LocalMachine, @"SOFTWARE\KINGDEE\WebConfig", key).ToString();
                }
                return GetRemoteRegistryValue(RegistryHive.LocalMachine, @"SOFTWARE\KINGDEE\WebConfig", key, RegistryValueKind.String).ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
    }
}
