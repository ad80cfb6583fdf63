// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data: written for this project; holds only
// the members HOAutoUpdate2_PG calls, over plain ADO.NET.

using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// Runs commands on a connection that the provider factory creates and opens for each call and
    /// closes when the call ends.
    /// </summary>
    public abstract class Database
    {
        private readonly string _connectionString;
        private readonly DbProviderFactory _dbProviderFactory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            _connectionString = connectionString;
            _dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString
        {
            get { return _connectionString; }
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand command = _dbProviderFactory.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = query;
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            // A null value is passed on as null in this stub, whereas Enterprise Library's
            // Database stores DBNull.Value for a null argument.
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            using (DbDataAdapter adapter = _dbProviderFactory.CreateDataAdapter())
            {
                command.Connection = connection;
                try
                {
                    adapter.SelectCommand = command;
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet);
                    return dataSet;
                }
                finally
                {
                    command.Connection = null;
                }
            }
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                try
                {
                    return command.ExecuteNonQuery();
                }
                finally
                {
                    command.Connection = null;
                }
            }
        }

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = _dbProviderFactory.CreateCommand())
            {
                command.Connection = connection;
                command.CommandType = commandType;
                command.CommandText = commandText;
                return command.ExecuteScalar();
            }
        }

        private DbConnection OpenConnection()
        {
            DbConnection connection = _dbProviderFactory.CreateConnection();
            connection.ConnectionString = _connectionString;
            connection.Open();
            return connection;
        }
    }

    /// <summary>
    /// A Database for any ADO.NET provider, given its factory.
    /// </summary>
    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }
    }
}
