// Stand-in for WMI (System.Management), unimplemented in Mono: the instances that the caller adds, WQL,
// the Win32_Service methods, and StdRegProv over this computer's registry. Only the members called.
namespace System.Management;

using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

public static class WmiRepository
{
    internal static readonly List<ManagementObject> Instances = new List<ManagementObject>();

    /// <summary>Add an instance of a WMI class: its property names and values in turn.</summary>
    public static void Add(string className, params object[] namesAndValues)
    {
        ManagementObject instance = new ManagementObject(className);
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            instance[(string)namesAndValues[i]] = namesAndValues[i + 1];
        }
        Instances.Add(instance);
    }

    public static void Clear()
    {
        Instances.Clear();
    }
}

public class ConnectionOptions
{
    public string Username { get; set; }

    public string Password { get; set; }
}

public class ManagementScope
{
    /// <summary>
    /// Path and options are ignored and no connection is made, unlike the real scope, which targets
    /// that namespace and computer.
    /// </summary>
    public ManagementScope(string path, ConnectionOptions options = null)
    {
    }
}

public class ManagementPath
{
    internal readonly string Path;

    public ManagementPath(string path)
    {
        Path = path;
    }
}

public class ObjectQuery
{
    internal readonly string QueryString;

    public ObjectQuery(string query)
    {
        QueryString = query;
    }
}

public class SelectQuery : ObjectQuery
{
    public SelectQuery(string query)
        : base(query.Contains(" ") ? query : "select * from " + query)
    {
    }
}

public class ManagementObjectSearcher : IDisposable
{
    private readonly string m_Query;

    public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
    {
        m_Query = query.QueryString;
    }

    public ManagementObjectCollection Get()
    {
        // Only "select … from Class" with at most one where Prop = 'text' test is parsed here,
        // unlike the full WQL that the real searcher accepts.
        Match match = Regex.Match(m_Query, @"^select .+ from (\w+)(?: where (\w+) = '((?:[^'\\]|\\.)*)')?$", RegexOptions.IgnoreCase);
        string value = Regex.Replace(match.Groups[3].Value, @"\\(.)", "$1");
        ManagementObjectCollection instances = new ManagementClass(match.Groups[1].Value).GetInstances();
        instances.RemoveAll(instance => match.Groups[2].Success && !ManagementBaseObject.Same(instance[match.Groups[2].Value], value));
        return instances;
    }

    public void Dispose()
    {
    }
}

public class ManagementObjectCollection : List<ManagementObject>
{
}

public class PropertyData
{
    public string Name { get; set; }

    public object Value { get; set; }
}

public class ManagementBaseObject : Dictionary<string, object>
{
    public ManagementBaseObject()
        : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    public new object this[string propertyName]
    {
        // A missing property gives null in this stub, whereas the real object throws
        // ManagementException.
        get { return ContainsKey(propertyName) ? base[propertyName] : null; }
        set { base[propertyName] = value; }
    }

    public IEnumerable<PropertyData> Properties
    {
        get { return this.Select(property => new PropertyData { Name = property.Key, Value = property.Value }); }
    }

    internal static bool Same(object value, string text)
    {
        return String.Compare(String.Format("{0}", value), text, true) == 0;
    }
}

public class ManagementObject : ManagementBaseObject, IDisposable
{
    internal readonly string ClassName;

    internal ManagementObject(string className)
    {
        ClassName = className;
    }

    public ManagementBaseObject GetMethodParameters(string methodName)
    {
        // Returns an empty object for any method name, whereas the real one holds the method's
        // declared in-parameters.
        return new ManagementBaseObject();
    }

    public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
    {
        ManagementBaseObject outParameters = new ManagementBaseObject();
        if (methodName == "EnumKey")
        {
            object[] args = { inParameters["hDefKey"], inParameters["sSubKeyName"], null };
            outParameters["ReturnValue"] = InvokeMethod(methodName, args);
            outParameters["sNames"] = args[2];
            return outParameters;
        }
        // StartService answers 14 when disabled and 10 when not stopped; ResumeService 6 when not paused
        bool start = methodName == "StartService";
        uint returnValue = 0;
        if (methodName == "ChangeStartMode")
        {
            // Stores the given mode as passed, whereas the real service reports "Auto" after
            // ChangeStartMode("Automatic").
            this["StartMode"] = inParameters["StartMode"];
        }
        else if (start && Same(this["StartMode"], "Disabled"))
        {
            returnValue = 14;
        }
        else if (Same(this["State"], start ? "Stopped" : "Paused"))
        {
            this["State"] = "Running";
        }
        else
        {
            returnValue = start ? 10u : 6u;
        }
        outParameters["ReturnValue"] = returnValue;
        return outParameters;
    }

    // StdRegProv: hDefKey, sSubKeyName, then sValueName and the value, or sNames
    public object InvokeMethod(string methodName, object[] args)
    {
        Match method = Regex.Match(methodName, "^(Get|Set)(String|ExpandedString|MultiString|DWORD|Binary)Value$|^EnumKey$");
        if (!method.Success)
        {
            throw new NotSupportedException(methodName);
        }
        bool dword = method.Groups[2].Value == "DWORD";
        RegistryKey key = RegistryKey.OpenBaseKey((RegistryHive)Convert.ToUInt32(args[0]), RegistryView.Default).OpenSubKey((string)args[1], method.Groups[1].Value == "Set");
        if (key == null)
        {
            return 2u;
        }
        if (methodName == "EnumKey")
        {
            args[2] = key.GetSubKeyNames();
        }
        else if (method.Groups[1].Value == "Set")
        {
            RegistryValueKind kind = (RegistryValueKind)Enum.Parse(typeof(RegistryValueKind), method.Groups[2].Value.Replace("Expanded", "Expand"), true);
            key.SetValue((string)args[2], dword ? unchecked((int)Convert.ToUInt32(args[3])) : args[3], kind);
        }
        else
        {
            object value = key.GetValue((string)args[2]);
            args[3] = dword && value != null ? unchecked((uint)(int)value) : value;
            return value == null ? 2u : 0u;
        }
        return 0u;
    }

    public void Dispose()
    {
    }
}

public class ManagementClass : ManagementObject
{
    public ManagementClass(string path)
        : base(path)
    {
    }

    public ManagementClass(ManagementScope scope, ManagementPath path, object options)
        : base(path.Path)
    {
    }

    public ManagementObjectCollection GetInstances()
    {
        ManagementObjectCollection instances = new ManagementObjectCollection();
        instances.AddRange(WmiRepository.Instances.Where(instance => Same(instance.ClassName, ClassName)));
        return instances;
    }
}
