// Stand-in for Devart.Data.PostgreSql: written for this project; holds only the members
// HOAutoUpdate2_PG calls and hands the work on to Npgsql.

using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>
    /// Keeps the connection string as given and opens an Npgsql connection from its translation.
    /// </summary>
    public class PgSqlConnection : DbConnection
    {
        private readonly NpgsqlConnection _inner = new NpgsqlConnection();
        private string _connectionString = string.Empty;

        public PgSqlConnection()
        {
        }

        public PgSqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal NpgsqlConnection Inner
        {
            get { return _inner; }
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value ?? string.Empty;
                _inner.ConnectionString = new PgSqlConnectionStringBuilder(_connectionString).ToNpgsqlConnectionString();
            }
        }

        public override string Database
        {
            get { return _inner.Database; }
        }

        public override string DataSource
        {
            get { return _inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return _inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return _inner.State; }
        }

        /// <summary>
        /// DbProviderFactories.GetFactory(connection) returns this factory.
        /// </summary>
        protected override DbProviderFactory DbProviderFactory
        {
            get { return PgSqlProviderFactory.Instance; }
        }

        public override void Open()
        {
            _inner.Open();
        }

        public override void Close()
        {
            _inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            _inner.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // This stub hands back Npgsql's own transaction, where Devart returns a
            // PgSqlTransaction. PgSqlCommand's Transaction setter casts to NpgsqlTransaction to
            // match.
            return _inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new PgSqlCommand(string.Empty, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
