// Stand-in for the COM+ catalog (the COMAdmin type library of Windows): a plain in-memory
// list of the detected computer's COM+ applications that the caller fills. Only the members
// that the library calls.
namespace COMAdmin
{
    using System;
    using System.Collections;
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

    /// <summary>
    /// An object of the catalog, such as an application, with its property values.
    /// </summary>
    public interface ICatalogObject
    {
        object Name { get; }

        object get_Value(string propertyName);

        void set_Value(string propertyName, object value);
    }

    /// <summary>
    /// A COM+ application: its name and property values (Activation, Authentication, ...).
    /// </summary>
    public class CatalogApplication : ICatalogObject
    {
        private readonly Dictionary<string, object> m_Values;

        private readonly CatalogApplication m_Source;

        public CatalogApplication(string name, IDictionary<string, object> values)
            : this(name, values, null)
        {
        }

        private CatalogApplication(string name, IDictionary<string, object> values, CatalogApplication source)
        {
            Name = name;
            m_Values = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
            m_Source = source;
        }

        public object Name { get; private set; }

        public object get_Value(string propertyName)
        {
            object value;
            m_Values.TryGetValue(propertyName, out value);
            return value;
        }

        public void set_Value(string propertyName, object value)
        {
            // COM passes an enum as its number
            m_Values[propertyName] = value is Enum ? Convert.ToInt32(value) : value;
        }

        internal CatalogApplication Copy()
        {
            return new CatalogApplication((string)Name, m_Values, this);
        }

        internal void Save()
        {
            foreach (KeyValuePair<string, object> value in m_Values)
            {
                m_Source.m_Values[value.Key] = value.Value;
            }
        }
    }

    /// <summary>
    /// The COM+ catalog of the detected computer.
    /// </summary>
    public class COMAdminCatalogClass
    {
        /// <summary>
        /// The computer's COM+ applications.
        /// </summary>
        public static readonly List<CatalogApplication> Applications = new List<CatalogApplication>();

        public void Connect(string machineName)
        {
        }

        public object GetCollection(string collectionName)
        {
            if (collectionName != "Applications")
            {
                throw new NotSupportedException(collectionName);
            }
            return new COMAdminCatalogCollection();
        }
    }

    /// <summary>
    /// A collection of the catalog: Populate reads copies of the objects, SaveChanges writes them back.
    /// </summary>
    public class COMAdminCatalogCollection : IEnumerable
    {
        private List<CatalogApplication> m_Items = new List<CatalogApplication>();

        public void Populate()
        {
            m_Items = COMAdminCatalogClass.Applications.Select(application => application.Copy()).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public int SaveChanges()
        {
            foreach (CatalogApplication item in m_Items)
            {
                item.Save();
            }
            return m_Items.Count;
        }
    }
}
