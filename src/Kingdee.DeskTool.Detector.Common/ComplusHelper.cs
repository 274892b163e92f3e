/*
 * Checks and repairs the settings that COM+ and DCOM access depend on, on the local machine or on
 * the remote machine named in ConfigInfo. The settings covered are the native KDAcl.dll ACL
 * routines, the MSDTC and OLE registry values, the OS version and installed updates read through
 * the registry or WMI, and properties of selected COM+ applications. Every registry, WMI and
 * catalog call branches on ConfigInfo.IsLocalHost. Remote WMI connections use ConfigInfo.UserName
 * and ConfigInfo.Password. Each Get method returns a table of application name to status. Its
 * matching Repair method rewrites the properties that differ and returns only the applications it
 * changed.
 */
namespace Kingdee.DeskTool.Detector.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Management;
    using COMAdmin;
    using Microsoft.Win32;

    /// <summary>
    /// Provide method to access COM+
    /// </summary>
    public class ComplusHelper
    {
        /// <summary>
        /// The object for lock.
        /// </summary>
        private static Object m_objLock = new Object();

        /// <summary>
        /// Add everyone's right to access COM+.
        /// </summary>
        [DllImport("KDAcl.dll", EntryPoint = "AddEveryoneRight")]
        protected static extern uint AddEveryoneRight();

        /// <summary>
        /// Determine whether everyone have the minimum rights to access the com +
        /// </summary>
        /// <param name="bRight">Record everyone rights</param>
        /// <returns></returns>
        [DllImport("KDAcl.dll", EntryPoint = "EveryoneHasRight", CallingConvention = CallingConvention.StdCall)]
        protected static extern int EveryoneHasRight(ref bool bRight);

        /// <summary>
        /// Determine whether everyone has enough right to access COM+.
        /// </summary>
        /// <returns>true - Exist
        /// false - Not Exist</returns>
        public static bool ExistEveryoneRight()
        {
            // Starts as false, so the method reports no right unless the native call sets the ref
            // argument to true.
            bool right = false;

            // The int the native routine returns is not looked at; only the value written back
            // through the ref parameter decides the result.
            EveryoneHasRight(ref right);

            return right;
        }

        /// <summary>
        /// Repair everyone's right to access COM+.
        /// </summary>
        public static bool SetEveryoneRight()
        {
            bool result = false;

            // A return code of 0 from the native routine maps to true; any other code, for example
            // 1, maps to false.
            if (AddEveryoneRight() == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Get registry key name by property enum value
        /// </summary>
        /// <param name="property">enmu value</param>
        /// <returns>registry key name</returns>
        public static string GetDtcKeyName(NetworkDtc property)
        {
            // An enum value that matches none of the cases leaves this empty string, and callers
            // then use it as the registry value name.
            string keyName = "";

            // Each NetworkDtc member maps to one value name under the MSDTC Security key; for
            // example, AccessInbound gives "NetworkDtcAccessInbound" and XaTransactions gives
            // "XaTransactions".
            switch (property)
            {
                case NetworkDtc.Access:
                    keyName = "NetworkDtcAccess";
                    break;
                case NetworkDtc.AccessAdmin:
                    keyName = "NetworkDtcAccessAdmin";
                    break;
                case NetworkDtc.AccessClients:
                    keyName = "NetworkDtcAccessClients";
                    break;
                case NetworkDtc.AccessInbound:
                    keyName = "NetworkDtcAccessInbound";
                    break;
                case NetworkDtc.AccessOutbound:
                    keyName = "NetworkDtcAccessOutbound";
                    break;
                case NetworkDtc.AccessTip:
                    keyName = "NetworkDtcAccessTip";
                    break;
                case NetworkDtc.AccessTransactions:
                    keyName = "NetworkDtcAccessTransactions";
                    break;
                case NetworkDtc.DomainControllerState:
                    keyName = "DomainControllerState";
                    break;
                case NetworkDtc.XaTransactions:
                    keyName = "XaTransactions";
                    break;
            }

            return keyName;
        }

        /// <summary>
        /// Allow network DTC communication settings
        /// </summary>
        /// <param name="property">network properties</param>
        /// <returns>true enable, false not enable</returns>
        public static bool AllowDtcAccess(NetworkDtc property)
        {
            bool enable = false;

            // The same key path is written by EnableDtcAccess, so the two methods read and write
            // the same values.
            string subKeyName = "SOFTWARE\\Microsoft\\MSDTC\\Security";

            string keyName = GetDtcKeyName(property);

            object keyValue;

            // Locally the value is read straight from HKLM; remotely RegistryHelper is asked for a
            // DWORD from the HKLM hive of ConfigInfo's machine.
            if (ConfigInfo.IsLocalHost)
            {
                keyValue = RegistryHelper.GetLocalRegistryValue(Registry.LocalMachine, subKeyName, keyName);
            }
            else
            {
                keyValue = RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, subKeyName, keyName, RegistryValueKind.DWord);
            }

            // GetInt turns a missing (null) value into 0. A stored DWORD 1 becomes "1" and then 1,
            // which reports enabled; 0, missing or unparsable data all report disabled.
            int registryValue = GetInt(keyValue);

            if (registryValue == 1)
            {
                enable = true;
            }
            else
            {
                enable = false;
            }

            return enable;
        }

        /// <summary>
        /// Enabled or not enable network DTC communication settings
        /// </summary>
        /// <param name="property">network properties</param>
        /// <param name="enabled">true enable, false not enable</param>
        public static void EnableDtcAccess(NetworkDtc property, bool enabled)
        {
            string subKeyName = "SOFTWARE\\Microsoft\\MSDTC\\Security";

            string keyName = GetDtcKeyName(property);

            int enabledValue;

            if (enabled)
            {
                // Writes DWORD 1 or 0, the values AllowDtcAccess tests for.
                enabledValue = 1;
            }
            else
            {
                enabledValue = 0;
            }

            if (ConfigInfo.IsLocalHost)
            {
                RegistryHelper.SetLocalRegistryValue(Registry.LocalMachine, subKeyName, keyName, enabledValue, RegistryValueKind.DWord);
            }
            else
            {
                RegistryHelper.SetRemoteRegistryValue(RegistryHive.LocalMachine, subKeyName, keyName, enabledValue, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// enable distributed Component Object Model (DCOM) on this computer. 
        /// Indicates whether DCOM is enabled (Y) or disabled (N) on this computer. 
        /// If this value is Y, then they can call the methods of remote
        ///  objects by proxy via DCOM. When this value is disabled (N), 
        ///  no DCOM communications are allowed at all.
        /// </summary>
        /// <returns>true已经开通，false未开通</returns>
        public static bool IsEnabledDCOM()
        {
            bool enable = false;

            // The EnableDCOM value under this key is a REG_SZ that holds "Y" or "N".
            string subKeyName = "Software\\Microsoft\\Ole";

            string keyName = "EnableDCOM";

            string keyValue;

            if (ConfigInfo.IsLocalHost)
            {
                keyValue = RegistryHelper.GetLocalRegistryValue(Registry.LocalMachine, subKeyName, keyName) as string;
            }
            else
            {
                keyValue = RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, subKeyName, keyName, RegistryValueKind.String) as string;
            }

            // The comparison ignores case, so "Y" and "y" both count. A missing or non-string
            // value comes through as null, compares unequal, and gives false.
            if (String.Compare(keyValue, "y", true) == 0)
            {
                enable = true;
            }
            else
            {
                enable = false;
            }

            return enable;
        }

        /// <summary>
        /// Enable non-clustered COM and DCOM objects。
        /// </summary>
        /// <param name="enabled">true enable，false not enable</param>
        public static void EnableDCOM(bool enabled)
        {
            string subKeyName = "Software\\Microsoft\\Ole";

            string keyName = "EnableDCOM";

            string enabledValue;

            if (enabled)
            {
                // An uppercase letter is written; IsEnabledDCOM accepts either case.
                enabledValue = "Y";
            }
            else
            {
                enabledValue = "N";
            }

            if (ConfigInfo.IsLocalHost)
            {
                RegistryHelper.SetLocalRegistryValue(Registry.LocalMachine, subKeyName, keyName, enabledValue, RegistryValueKind.String);
            }
            else
            {
                RegistryHelper.SetRemoteRegistryValue(RegistryHive.LocalMachine, subKeyName, keyName, enabledValue, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Get operating system name
        /// </summary>
        /// <returns>Operating system name</returns>
        public static string GetOSName()
        {
            string result = "Unknown";

            // OSVERION
            Hashtable os = ComplusHelper.GetOSVersion();

            // GetOSVersion always stores a string here, possibly empty; for example "6.1.7601"
            // splits into three parts.
            string osVersion = os["Version"] as string;

            string[] ver = osVersion.Split('.');

            if (ver.Length > 0)
            {
                // The product name comes from the CurrentVersion registry key; the cast leaves
                // null when the value is missing or not a string.
                string subKeyName = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
                string keyName = "ProductName";

                if (ConfigInfo.IsLocalHost)
                {
                    result = RegistryHelper.GetLocalRegistryValue(Registry.LocalMachine, subKeyName, keyName) as string;
                }
                else
                {
                    result = RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, subKeyName, keyName, RegistryValueKind.String) as string;
                }
            }

            return result;
        }

        /// <summary>
        /// Get the hotfix list.
        /// </summary>
        /// <returns>The list of patches</returns>
        public static List<string> GetHotFix()
        {
            // The list is returned empty, not null, when no hotfix subkeys are found.
            List<string> lisPatchID = new List<string>();

            string subKey = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\HotFix";

            string[] subKeyNames = null;

            if (ConfigInfo.IsLocalHost)
            {
                // OpenSubKey returns null when the key is absent; subKeyNames then stays null.
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(subKey);
                if (reg != null)
                {
                    subKeyNames = reg.GetSubKeyNames();
                }
            }
            else
            {
                // Remote enumeration goes through the WMI StdRegProv class in root\default with
                // ConfigInfo's credentials, not through RegistryHelper.
                ConnectionOptions conn = new ConnectionOptions();
                conn.Username = ConfigInfo.UserName;
                conn.Password = ConfigInfo.Password;

                ManagementScope scope = new ManagementScope("\\\\" + ConfigInfo.MachineName + "\\root\\default", conn);
                ManagementClass mc = new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
                // This is the standard handle value for HKEY_LOCAL_MACHINE that StdRegProv expects
                // in hDefKey.
                uint LOCAL_MACHINE = 0x80000002;

                ManagementBaseObject inPar = mc.GetMethodParameters("EnumKey");
                inPar["hDefKey"] = LOCAL_MACHINE;
                inPar["sSubKeyName"] = subKey;

                ManagementBaseObject outPar = mc.InvokeMethod("EnumKey", inPar, null);

                // sNames holds the subkey names. When it is absent or not a string array, the cast
                // gives null.
                subKeyNames = outPar["sNames"] as string[];
            }

            // Null and zero-length results are both treated as no patches.
            if (subKeyNames != null && subKeyNames.Length > 0)
            {
                lisPatchID.AddRange(subKeyNames);
            }

            return lisPatchID;
        }

        /// <summary>
        /// Get fix list.
        /// </summary>
        /// <returns>Fix list</returns>
        public static List<Hashtable> GetFixList()
        {
            List<Hashtable> result = new List<Hashtable>();

            // The {0} placeholder becomes "localhost" or ConfigInfo.MachineName. Only the remote
            // scope gets explicit credentials; the local scope runs as the current user.
            string scopePath = "\\\\{0}\\root\\cimv2";
            ManagementScope scope = null;

            if (ConfigInfo.IsLocalHost)
            {
                scopePath = string.Format(scopePath, "localhost");
                scope = new ManagementScope(scopePath);
            }
            else
            {
                scopePath = string.Format(scopePath, ConfigInfo.MachineName);
                ConnectionOptions options = new ConnectionOptions();
                options.Username = ConfigInfo.UserName;
                options.Password = ConfigInfo.Password;
                scope = new ManagementScope(scopePath, options);
            }

            string query = "select * from Win32_QuickFixEngineering";

            SelectQuery sq = new SelectQuery(query);

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, sq);

            // One Hashtable is built per installed update, keyed by WMI property name; values can
            // be null where WMI has none.
            foreach (ManagementObject mo in searcher.Get())
            {
                Hashtable table = new Hashtable();

                foreach (PropertyData data in mo.Properties)
                {
                    // Property names are unique within one WMI instance, so Add cannot hit a
                    // duplicate key here.
                    table.Add(data.Name, data.Value);
                }

                result.Add(table);
            }

            return result;
        }

        /// <summary>
        /// Is enabled IPC share.
        /// </summary>
        /// <returns>is enabled IPC</returns>
        public static bool IsShareIPC()
        {
            bool result = false;

            string scopePath = "\\\\{0}\\root\\cimv2";
            ManagementScope scope = null;

            if (ConfigInfo.IsLocalHost)
            {
                scopePath = string.Format(scopePath, "localhost");
                scope = new ManagementScope(scopePath);
            }
            else
            {
                scopePath = string.Format(scopePath, ConfigInfo.MachineName);
                ConnectionOptions options = new ConnectionOptions();
                options.Username = ConfigInfo.UserName;
                options.Password = ConfigInfo.Password;
                scope = new ManagementScope(scopePath, options);
            }

            string query = "select * from Win32_Share";

            SelectQuery sq = new SelectQuery(query);

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, sq);

            // Shares are scanned in WMI order, and the loop stops at the first IPC$ match.
            foreach (ManagementObject mo in searcher.Get())
            {
                string name = mo["Name"] as string;

                // The match ignores case, so "ipc$" also counts.
                if (String.Compare(name, "IPC$", true) == 0)
                {
                    result = true;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get operating system version
        /// </summary>
        /// <returns>Operating system version</returns>
        public static Hashtable GetOSVersion()
        {
            Hashtable result = new Hashtable();

            string version = "";
            string sp = "";

            if (ConfigInfo.IsLocalHost)
            {
                // Built from the local Environment. For example, Major 6, Minor 1 and Build 7601
                // give "6.1.7601". ServicePack can be an empty string.
                version = String.Format("{0}.{1}.{2}", Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor, Environment.OSVersion.Version.Build);
                sp = Environment.OSVersion.ServicePack;
            }
            else
            {
                string scopePath = "\\\\{0}\\root\\cimv2";

                scopePath = string.Format(scopePath, ConfigInfo.MachineName);

                ManagementScope scope = null;

                ConnectionOptions options = new ConnectionOptions();

                options.Username = ConfigInfo.UserName;

                options.Password = ConfigInfo.Password;

                scope = new ManagementScope(scopePath, options);

                // A bare class name passed to SelectQuery selects all instances of that class.
                string query = "Win32_OperatingSystem";

                SelectQuery sq = new SelectQuery(query);

                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, sq);

                // Only the first instance is read; the loop exits after one pass.
                foreach (ManagementObject mo in searcher.Get())
                {
                    version = mo["Version"] as string;
                    sp = mo["CSDVersion"] as string;

                    break;
                }

            }

            // Nulls become "", so callers such as GetOSName can Split the version without a null
            // check.
            result["Version"] = version == null ? "" : version;
            result["SP"] = sp == null ? "" : sp;

            return result;
        }

        /// <summary>
        /// Get authentication level
        /// </summary>
        /// <returns>Applications with authentication level status</returns>
        public static Hashtable GetAuthLevel()
        {
            // Maps each application name to true when Authentication is Connect and
            // ImpersonationLevel is Identify together; any other combination maps to false.
            Hashtable result = new Hashtable();

            COMAdminCatalogCollection apps = GetCatalogCollection();

            // Populate loads the collection from the catalog; enumeration without it finds no
            // applications.
            apps.Populate();

            IEnumerator objEnumerator = apps.GetEnumerator();

            while (objEnumerator.MoveNext())
            {
                ICatalogObject app = (ICatalogObject)objEnumerator.Current;

                // Applications that IsNeedDeal rejects do not appear in the table at all.
                if (IsNeedDeal(app))
                {
                    int authLevel = GetInt(app.get_Value("Authentication"));

                    int impLevel = GetInt(app.get_Value("ImpersonationLevel"));

                    if (authLevel == (int)COMAdminAuthenticationLevelOptions.COMAdminAuthenticationConnect && impLevel == (int)COMAdminImpersonationLevelOptions.COMAdminImpersonationIdentify)
                    {
                        // Hashtable.Add throws ArgumentException if two applications that pass the
                        // filter share a name.
                        result.Add(app.Name as string, true);
                    }
                    else
                    {
                        result.Add(app.Name as string, false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Repair authentication level
        /// </summary>
        public static Hashtable RepairAuthLevel()
        {
            // The whole read-modify-save pass runs under the shared lock.
            lock (m_objLock)
            {
                // the collection which need to deal
                Hashtable result = new Hashtable();

                COMAdminCatalogCollection apps = GetCatalogCollection();

                apps.Populate();

                IEnumerator objEnumerator = apps.GetEnumerator();

                while (objEnumerator.MoveNext())
                {
                    ICatalogObject app = (ICatalogObject)objEnumerator.Current;

                    if (IsNeedDeal(app))
                    {
                        int authLevel = GetInt(app.get_Value("Authentication"));

                        int impLevel = GetInt(app.get_Value("ImpersonationLevel"));

                        // If either property differs, both are set together, so a fixed
                        // application always ends at Connect plus Identify.
                        if (authLevel != (int)COMAdminAuthenticationLevelOptions.COMAdminAuthenticationConnect || impLevel != (int)COMAdminImpersonationLevelOptions.COMAdminImpersonationIdentify)
                        {
                            app.set_Value("Authentication", COMAdminAuthenticationLevelOptions.COMAdminAuthenticationConnect);
                            app.set_Value("ImpersonationLevel", COMAdminImpersonationLevelOptions.COMAdminImpersonationIdentify);

                            // Changes are saved after each modified application, so changes
                            // already made stay saved even if a later application throws.
                            apps.SaveChanges();

                            // Only changed applications are added, each with true; an empty table
                            // means every handled application was already correct.
                            result.Add(app.Name as string, true);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Get access checks level
        /// </summary>
        /// <returns>Applications with authentication level status</returns>
        public static Hashtable GetAccessChecksLevel()
        {
            Hashtable result = new Hashtable();

            COMAdminCatalogCollection apps = GetCatalogCollection();

            apps.Populate();

            IEnumerator objEnumerator = apps.GetEnumerator();

            while (objEnumerator.MoveNext())
            {
                ICatalogObject app = (ICatalogObject)objEnumerator.Current;

                if (IsNeedDeal(app))
                {
                    int accLevel = GetInt(app.get_Value("AccessChecksLevel"));

                    // True only for application-level access checks; any other level, including a
                    // missing value read as 0, gives false.
                    if (accLevel == (int)COMAdminAccessChecksLevelOptions.COMAdminAccessChecksApplicationLevel)
                    {
                        result.Add(app.Name as string, true);
                    }
                    else
                    {
                        result.Add(app.Name as string, false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Repair access checks level
        /// </summary>
        public static Hashtable RepairAccessChecksLevel()
        {
            lock (m_objLock)
            {
                // the collection which need to deal
                Hashtable result = new Hashtable();

                COMAdminCatalogCollection apps = GetCatalogCollection();

                apps.Populate();

                IEnumerator objEnumerator = apps.GetEnumerator();

                while (objEnumerator.MoveNext())
                {
                    ICatalogObject app = (ICatalogObject)objEnumerator.Current;

                    if (IsNeedDeal(app))
                    {
                        int accLevel = GetInt(app.get_Value("AccessChecksLevel"));

                        // Applications already at application level are skipped and left out of
                        // the result.
                        if (accLevel != (int)COMAdminAccessChecksLevelOptions.COMAdminAccessChecksApplicationLevel)
                        {
                            app.set_Value("AccessChecksLevel", COMAdminAccessChecksLevelOptions.COMAdminAccessChecksApplicationLevel);

                            apps.SaveChanges();

                            result.Add(app.Name as string, true);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Get application access checks status.
        /// </summary>
        /// <returns>Applications with authentication level status</returns>
        public static Hashtable GetAppAccessCheck()
        {
            Hashtable result = new Hashtable();

            COMAdminCatalogCollection apps = GetCatalogCollection();

            apps.Populate();

            IEnumerator objEnumerator = apps.GetEnumerator();

            while (objEnumerator.MoveNext())
            {
                ICatalogObject app = (ICatalogObject)objEnumerator.Current;

                if (IsNeedDeal(app))
                {
                    // GetBool treats any non-bool value, including null, as false, so such an
                    // application reports checks disabled.
                    bool IsEnableAccessCheck = GetBool(app.get_Value("ApplicationAccessChecksEnabled"));

                    // The mapping is inverted: true means access checks are off, which is the
                    // state RepairAppAccessCheck produces.
                    if (!IsEnableAccessCheck)
                    {
                        result.Add(app.Name as string, true);
                    }
                    else
                    {
                        result.Add(app.Name as string, false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Repair application access checks level
        /// </summary>
        public static Hashtable RepairAppAccessCheck()
        {
            lock (m_objLock)
            {
                // the collection which need to deal
                Hashtable result = new Hashtable();

                COMAdminCatalogCollection apps = GetCatalogCollection();

                apps.Populate();

                IEnumerator objEnumerator = apps.GetEnumerator();

                while (objEnumerator.MoveNext())
                {
                    ICatalogObject app = (ICatalogObject)objEnumerator.Current;

                    if (IsNeedDeal(app))
                    {
                        bool IsEnableAccessCheck = GetBool(app.get_Value("ApplicationAccessChecksEnabled"));

                        if (IsEnableAccessCheck)
                        {
                            // Turns access checks off for each qualifying application that had
                            // them on.
                            app.set_Value("ApplicationAccessChecksEnabled", false);

                            apps.SaveChanges();

                            result.Add(app.Name as string, true);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Get application collection of COM+ on specified computer.
        /// </summary>
        /// <returns>Applications of COM+</returns>
        private static COMAdminCatalogCollection GetCatalogCollection()
        {
            // A new catalog is created on each call. It works on the local machine unless Connect
            // is given ConfigInfo.MachineName, which uses the current logon, not ConfigInfo's
            // credentials.
            COMAdminCatalogClass catalog = new COMAdminCatalogClass();

            if (!ConfigInfo.IsLocalHost)
            {
                catalog.Connect(ConfigInfo.MachineName);
            }

            // The returned collection is not yet loaded; every caller calls Populate before
            // enumerating it.
            return (COMAdminCatalogCollection)catalog.GetCollection("Applications");
        }

        /// <summary>
        /// Is need to deal application
        /// </summary>
        /// <param name="app">Application</param>
        /// <returns>true need, false not to be</returns>
        private static bool IsNeedDeal(ICatalogObject app)
        {
            bool result = false;

            // Only applications whose Activation property parses to 1 are considered; any other
            // value, or a missing one read as 0, is skipped.
            int activation = GetInt(app.get_Value("Activation"));

            if (activation == 1)
            {
                string name = app.Name as string;

                // The name prefix check uses current-culture rules and ignores case; for example,
                // "KDService" and "EBOData" qualify, while "MyApp" does not.
                if (name.StartsWith("ebo", StringComparison.CurrentCultureIgnoreCase) || name.StartsWith("kd", StringComparison.CurrentCultureIgnoreCase))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Convert the parameters to type int.
        /// </summary>
        /// <param name="obj">Object of conversion</param>
        /// <returns>Conversion result</returns>
        private static int GetInt(object obj)
        {
            int result;

            // Formatting with "{0}" turns null into "" and a boxed int 2 into "2".
            string temp = String.Format("{0}", obj);

            // When TryParse fails, for example on "" or "abc", result is set to 0, so unreadable
            // values count as 0.
            int.TryParse(temp, out result);

            return result;
        }

        /// <summary>
        /// to convert the parameters to a boolean type。
        /// </summary>
        /// <param name="obj">Object of conversion</param>
        /// <returns>Conversion result</returns>
        private static bool GetBool(object obj)
        {
            bool blResult = false;

            // Only a boxed bool is accepted; an int 1 or the string "True" still gives false.
            if (obj is bool)
            {
                blResult = (bool)obj;
            }

            return blResult;
        }
    }
}
