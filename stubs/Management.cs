// Stand-in for WMI (System.Management), which Mono does not implement: a plain in-memory
// repository of the detected computer's WMI instances that the caller fills, WQL
// "select ... from Class [where prop = '...']" over it, the Win32_Service methods, and
// StdRegProv over this computer's registry. Only the members that the library calls.
namespace System.Management
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Microsoft.Win32;

    /// <summary>
    /// The stand-in computer's WMI instances, per class (names compared ignoring case).
    /// </summary>
    public static class WmiRepository
    {
        private static readonly Dictionary<string, List<ManagementObject>> s_Instances = new Dictionary<string, List<ManagementObject>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Add an instance of a WMI class.
        /// </summary>
        /// <param name="className">WMI class, e.g. Win32_Service</param>
        /// <param name="properties">property names and values</param>
        public static void Add(string className, IDictionary<string, object> properties)
        {
            ManagementObject instance = new ManagementObject(className);
            foreach (KeyValuePair<string, object> property in properties)
            {
                instance[property.Key] = property.Value;
            }
            GetInstances(className).Add(instance);
        }

        /// <summary>
        /// Remove every instance of every class.
        /// </summary>
        public static void Clear()
        {
            s_Instances.Clear();
        }

        internal static List<ManagementObject> GetInstances(string className)
        {
            List<ManagementObject> instances;
            if (!s_Instances.TryGetValue(className, out instances))
            {
                instances = new List<ManagementObject>();
                s_Instances[className] = instances;
            }
            return instances;
        }
    }

    /// <summary>
    /// Credentials of a remote connection; accepted, not checked.
    /// </summary>
    public class ConnectionOptions
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// A WMI namespace on a computer; the stand-in has one computer.
    /// </summary>
    public class ManagementScope
    {
        public ManagementScope(string path)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
        {
        }
    }

    /// <summary>
    /// Path of a WMI class.
    /// </summary>
    public class ManagementPath
    {
        internal readonly string ClassName;

        public ManagementPath(string path)
        {
            ClassName = path;
        }
    }

    /// <summary>
    /// A WQL query.
    /// </summary>
    public class ObjectQuery
    {
        internal string QueryString;

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    /// <summary>
    /// A WQL select query, or a bare class name meaning every instance of it.
    /// </summary>
    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string queryOrClassName)
            : base(queryOrClassName.Trim().Contains(" ") ? queryOrClassName : "select * from " + queryOrClassName.Trim())
        {
        }
    }

    /// <summary>
    /// Runs a WQL query over the repository.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly Regex s_Wql = new Regex(@"^\s*select\s+.+?\s+from\s+(\w+)(?:\s+where\s+(\w+)\s*=\s*'((?:[^'\\]|\\.)*)')?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly ObjectQuery m_Query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            m_Query = query;
        }

        public ManagementObjectCollection Get()
        {
            Match match = s_Wql.Match(m_Query.QueryString);
            if (!match.Success)
            {
                throw new ArgumentException(String.Format("Invalid query: {0}", m_Query.QueryString));
            }
            IEnumerable<ManagementObject> instances = WmiRepository.GetInstances(match.Groups[1].Value);
            if (match.Groups[2].Success)
            {
                string property = match.Groups[2].Value;
                string value = Regex.Replace(match.Groups[3].Value, @"\\(.)", "$1");
                instances = instances.Where(instance => String.Compare(String.Format("{0}", instance[property]), value, true) == 0);
            }
            return new ManagementObjectCollection(instances.ToList());
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The instances a query or a class returns.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_Items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            m_Items = items;
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    /// <summary>
    /// A property of a WMI object.
    /// </summary>
    public class PropertyData
    {
        public string Name { get; internal set; }

        public object Value { get; internal set; }
    }

    /// <summary>
    /// A WMI object: an instance, or the parameters of a method.
    /// </summary>
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                object value;
                m_Properties.TryGetValue(propertyName, out value);
                return value;
            }
            set
            {
                m_Properties[propertyName] = value;
            }
        }

        public IEnumerable<PropertyData> Properties
        {
            get { return m_Properties.Select(property => new PropertyData { Name = property.Key, Value = property.Value }).ToList(); }
        }
    }

    /// <summary>
    /// A WMI instance whose methods can be called.
    /// </summary>
    public class ManagementObject : ManagementBaseObject, IDisposable
    {
        internal readonly string ClassName;

        internal ManagementObject(string className)
        {
            ClassName = className;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            ManagementBaseObject inParams = inParameters ?? new ManagementBaseObject();
            ManagementBaseObject outParams = new ManagementBaseObject();
            uint returnValue;
            if (String.Compare(ClassName, "StdRegProv", true) == 0)
            {
                returnValue = StdRegProv.Invoke(methodName, inParams, outParams);
            }
            else if (String.Compare(ClassName, "Win32_Service", true) == 0)
            {
                returnValue = InvokeServiceMethod(methodName, inParams);
            }
            else
            {
                throw new NotSupportedException(String.Format("{0}.{1}", ClassName, methodName));
            }
            outParams["ReturnValue"] = returnValue;
            return outParams;
        }

        /// <summary>
        /// Call a method with its parameters in order; out parameters are written back into the array.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            string[] names = StdRegProv.ParameterNames(methodName);
            ManagementBaseObject inParams = new ManagementBaseObject();
            for (int i = 0; i < args.Length && i < names.Length; i++)
            {
                inParams[names[i]] = args[i];
            }
            ManagementBaseObject outParams = InvokeMethod(methodName, inParams, null);
            for (int i = 0; i < args.Length && i < names.Length; i++)
            {
                if (outParams[names[i]] != null)
                {
                    args[i] = outParams[names[i]];
                }
            }
            return outParams["ReturnValue"];
        }

        public void Dispose()
        {
        }

        private uint InvokeServiceMethod(string methodName, ManagementBaseObject inParams)
        {
            string state = String.Format("{0}", this["State"]);
            switch (methodName)
            {
                case "ChangeStartMode":
                    this["StartMode"] = inParams["StartMode"];
                    return 0;
                case "StartService":
                    if (String.Compare(String.Format("{0}", this["StartMode"]), "Disabled", true) == 0)
                    {
                        return 14;
                    }
                    if (String.Compare(state, "Stopped", true) != 0)
                    {
                        return 10;
                    }
                    this["State"] = "Running";
                    return 0;
                case "ResumeService":
                    if (String.Compare(state, "Paused", true) != 0)
                    {
                        return 6;
                    }
                    this["State"] = "Running";
                    return 0;
                default:
                    throw new NotSupportedException(String.Format("Win32_Service.{0}", methodName));
            }
        }
    }

    /// <summary>
    /// A WMI class: its instances, or its static methods (StdRegProv).
    /// </summary>
    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path)
            : this(null, new ManagementPath(path), null)
        {
        }

        public ManagementClass(ManagementScope scope, ManagementPath path, object options)
            : base(path.ClassName)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(WmiRepository.GetInstances(ClassName).ToList());
        }
    }

    /// <summary>
    /// StdRegProv over this computer's registry.
    /// </summary>
    internal static class StdRegProv
    {
        private const uint ERROR_FILE_NOT_FOUND = 2;

        internal static string[] ParameterNames(string methodName)
        {
            if (methodName == "EnumKey")
            {
                return new string[] { "hDefKey", "sSubKeyName", "sNames" };
            }
            return new string[] { "hDefKey", "sSubKeyName", "sValueName", ValueParameter(methodName) };
        }

        internal static uint Invoke(string methodName, ManagementBaseObject inParams, ManagementBaseObject outParams)
        {
            RegistryHive hive = (RegistryHive)unchecked((int)Convert.ToUInt32(inParams["hDefKey"]));
            bool write = methodName.StartsWith("Set");
            RegistryKey key = RegistryKey.OpenBaseKey(hive, RegistryView.Default).OpenSubKey((string)inParams["sSubKeyName"], write);
            if (key == null)
            {
                return ERROR_FILE_NOT_FOUND;
            }
            if (methodName == "EnumKey")
            {
                outParams["sNames"] = key.GetSubKeyNames();
                return 0;
            }
            string valueName = (string)inParams["sValueName"];
            string valueParameter = ValueParameter(methodName);
            RegistryValueKind kind = ValueKind(methodName);
            if (write)
            {
                object value = inParams[valueParameter];
                key.SetValue(valueName, kind == RegistryValueKind.DWord ? unchecked((int)Convert.ToUInt32(value)) : value, kind);
                return 0;
            }
            object current = key.GetValue(valueName);
            if (current == null)
            {
                return ERROR_FILE_NOT_FOUND;
            }
            outParams[valueParameter] = kind == RegistryValueKind.DWord ? unchecked((uint)(int)current) : current;
            return 0;
        }

        private static string ValueParameter(string methodName)
        {
            return ValueKind(methodName) == RegistryValueKind.DWord || ValueKind(methodName) == RegistryValueKind.Binary ? "uValue" : "sValue";
        }

        private static RegistryValueKind ValueKind(string methodName)
        {
            switch (methodName.Substring(3))
            {
                case "StringValue":
                    return RegistryValueKind.String;
                case "ExpandedStringValue":
                    return RegistryValueKind.ExpandString;
                case "MultiStringValue":
                    return RegistryValueKind.MultiString;
                case "DWORDValue":
                    return RegistryValueKind.DWord;
                case "BinaryValue":
                    return RegistryValueKind.Binary;
                default:
                    throw new NotSupportedException(String.Format("StdRegProv.{0}", methodName));
            }
        }
    }
}
