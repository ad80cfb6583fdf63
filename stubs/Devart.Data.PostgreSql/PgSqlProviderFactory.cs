// Stand-in for Devart.Data.PostgreSql: written for this project; holds only the members
// HOAutoUpdate2_PG calls and hands the work on to Npgsql.

using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>
    /// The factory a PgSqlConnection reports; GenericDatabase creates its connections, commands
    /// and data adapters from it.
    /// </summary>
    public sealed class PgSqlProviderFactory : DbProviderFactory
    {
        public static readonly PgSqlProviderFactory Instance = new PgSqlProviderFactory();

        private PgSqlProviderFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new PgSqlConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new PgSqlCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new NpgsqlParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new PgSqlDataAdapter();
        }
    }

    /// <summary>
    /// Fills a DataSet from a PgSqlCommand; DbDataAdapter does all the work.
    /// </summary>
    public sealed class PgSqlDataAdapter : DbDataAdapter
    {
    }
}
