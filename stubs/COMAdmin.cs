// Stand-in for the COM+ catalog (COMAdmin): the applications that the caller adds; Populate reads copies of
// them, SaveChanges writes the copies back. Only the members called.
namespace COMAdmin;

using System;
using System.Collections.Generic;
using System.Linq;

public enum COMAdminAuthenticationLevelOptions
{
    COMAdminAuthenticationConnect = 2
}

public enum COMAdminImpersonationLevelOptions
{
    COMAdminImpersonationIdentify = 2
}

public enum COMAdminAccessChecksLevelOptions
{
    COMAdminAccessChecksApplicationLevel = 0
}

public interface ICatalogObject
{
    object Name { get; }

    object get_Value(string propertyName);

    void set_Value(string propertyName, object value);
}

public class CatalogApplication : Dictionary<string, object>, ICatalogObject
{
    public CatalogApplication(object name, IDictionary<string, object> values = null)
        : base(values ?? new Dictionary<string, object>())
    {
        Name = name;
    }

    public object Name { get; private set; }

    public object get_Value(string propertyName)
    {
        return this[propertyName];
    }

    public void set_Value(string propertyName, object value)
    {
        // COM passes an enum as its number
        this[propertyName] = value is Enum ? Convert.ToInt32(value) : value;
    }
}

public class COMAdminCatalogClass
{
    public static List<CatalogApplication> Applications = new List<CatalogApplication>();

    /// <summary>
    /// Ignores machineName, whereas the real call connects to the catalog on that computer.
    /// </summary>
    public void Connect(string machineName)
    {
    }

    /// <summary>
    /// Ignores collectionName and always returns application entries; the real catalog returns the
    /// collection it names.
    /// </summary>
    public object GetCollection(string collectionName)
    {
        return new COMAdminCatalogCollection();
    }
}

public class COMAdminCatalogCollection : List<CatalogApplication>
{
    public void Populate()
    {
        AddRange(COMAdminCatalogClass.Applications.Select(application => new CatalogApplication(application.Name, application)));
    }

    public void SaveChanges()
    {
        COMAdminCatalogClass.Applications = this.Select(application => new CatalogApplication(application.Name, application)).ToList();
    }
}
