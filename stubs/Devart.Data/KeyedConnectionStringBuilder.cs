// Stand-in for Devart.Data: written for this project; holds only the shared base that the
// Devart.Data.PostgreSql stand-in builds on (typed reads and writes of connection string keys).

using System;
using System.Data.Common;
using System.Globalization;

namespace Devart.Data
{
    /// <summary>
    /// Connection string builder whose derived classes expose keys as typed properties. An absent
    /// key reads as the given default.
    /// </summary>
    public abstract class KeyedConnectionStringBuilder : DbConnectionStringBuilder
    {
        protected KeyedConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        protected string GetString(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }

        protected int GetInt32(string key, int defaultValue)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        protected bool GetBoolean(string key, bool defaultValue)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToBoolean(value, CultureInfo.InvariantCulture) : defaultValue;
        }
    }
}
