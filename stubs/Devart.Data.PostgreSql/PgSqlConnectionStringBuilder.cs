// Stand-in for Devart.Data.PostgreSql: written for this project; holds only the members
// HOAutoUpdate2_PG calls and hands the work on to Npgsql.

using System;
using Devart.Data;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>
    /// Reads a connection string written with the keys Host, Port, Database, User Id, Password and
    /// Pooling, and turns it into the form Npgsql reads.
    /// </summary>
    public class PgSqlConnectionStringBuilder : KeyedConnectionStringBuilder
    {
        private const string UserIdKey = "User Id";

        public PgSqlConnectionStringBuilder(string connectionString)
            : base(connectionString)
        {
        }

        public string Host
        {
            get { return GetString("Host"); }
        }

        public int Port
        {
            get { return GetInt32("Port", 5432); }
        }

        public string Database
        {
            get { return GetString("Database"); }
        }

        public string UserId
        {
            get { return GetString(UserIdKey); }
        }

        public string Password
        {
            get { return GetString("Password"); }
        }

        public bool Pooling
        {
            get { return GetBoolean("Pooling", true); }
            set { this["Pooling"] = value; }
        }

        /// <summary>
        /// Npgsql names the login Username; the other keys carry the same names in both forms and
        /// pass through unchanged, so Npgsql rejects any key it does not know.
        /// </summary>
        internal string ToNpgsqlConnectionString()
        {
            NpgsqlConnectionStringBuilder npgsql = new NpgsqlConnectionStringBuilder();
            foreach (string key in Keys)
            {
                npgsql[string.Equals(key, UserIdKey, StringComparison.OrdinalIgnoreCase) ? "Username" : key] = this[key];
            }
            return npgsql.ConnectionString;
        }
    }
}
