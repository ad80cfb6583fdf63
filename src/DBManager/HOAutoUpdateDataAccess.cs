/*
 * Wraps one PostgreSQL database, reached through an Enterprise Library GenericDatabase that the
 * constructor builds from the POSLiteSQL connection string with pooling off, and offers reads and
 * updates of the Gateway.Packdef row, enforcement history, patch status, sessions and license
 * data. Writes are built as SQL text and run through RunLoggedExecuteNonQuery_Local, which applies
 * the configured timeout, logs the SQL and error on failure and rethrows.
 * SyncNewAuditTablesWithBaseTables compares the AUD2 audit metadata with the AUD2_ACTIVE tables
 * and information_schema, then creates audit tables and indexes, regenerates trigger functions,
 * triggers and views, and records what it activated. License text is unscrambled by character
 * substitution.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.ServiceProcess;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Win32;
using System.Collections;
using System.Reflection;
using HOAutoUpdate2_PG.HOPatch;
using System.Reflection.Emit;
using System.Linq;
using System.Net.Http;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Transactions;
using HOAutoUpdate2_PG.Properties;
using System.Data.OleDb;
using Devart.Data.PostgreSql;
using System.Text.RegularExpressions;
using System.Globalization;

namespace HOAutoUpdate2_PG.DBManager
{
    /// <summary>
    /// Instances keep no state between calls apart from the timeout read in the constructor and the
    /// cached server-machine flag, so methods can be called in any order. No transaction is opened
    /// in this class: each statement runs as its own command, so a multi-step method that throws
    /// partway leaves the statements it already ran in place.
    /// </summary>
    public class HOAutoUpdateDataAccess
    {

        /// <summary>
        /// Each of these three public constants holds its own name as its string value.
        /// </summary>
        public const string FAILREASON = "FAILREASON";

        public const string WRITEDBMISVERSION = "WRITEDBMISVERSION";

        public const string PRODUCTIONMISVERSION = "PRODUCTIONMISVERSION";

        //create Database object to get Instance cause we can not create Object using Keyword new i.e. Database DB = new Database(). Trying to this result in Compile time errors.
        private Database POSDB ;

        /// <summary>
        /// Timeout in seconds given to commands run through LoggedGetDataSet_Local, both
        /// RunLoggedExecuteNonQuery_Local overloads and ExecuteNonQuery; GetDataSet, GetLicenseData
        /// and the ExecuteScalar call in ResetDBPatchRunStatus_Local leave the command's own
        /// default in place.
        /// </summary>
        private int _commandTimeout;

        /// <summary>
        /// Becomes true after IsServerMachine has scanned the installed services once; from then on
        /// the stored _isServerMachine answer is returned for the life of this instance, so a
        /// service installed or removed later is not seen by it.
        /// </summary>
        private bool _serverMachineResolutionDone = false;

        private bool _isServerMachine = false;

        #region Local variables

        private string readDBConnection;
        private string writeDBConnectionMISSchema;
        private string writeDBConnectionMISPassword;
        private string writeDBConnectionSYSTEMSchema;
        private string writeDBConnectionSYSchema;
        private string productionDBConnection;

        private bool isWriteDBMISSchemaAvailable = false;
        private bool isMISPatchExecuted = false;

        #endregion Local Variables

        private bool isMISConfigured;

        private string conSystemStr;
        private string conStr;

        /// <summary>
        /// Reads the command timeout and builds POSDB from the POSLiteSQL connection string; every
        /// other method depends on POSDB, so both settings have to be readable when an instance is
        /// created.
        /// </summary>
        public HOAutoUpdateDataAccess()
        {
            string timeout = AppContext.AppSettings.Settings["CommandTimeout"].Value;
            // An empty value falls back to 300 seconds; a value that is not a whole number makes
            // Convert.ToInt32 throw a FormatException, so construction fails instead of
            // continuing.
            if (!string.IsNullOrEmpty(timeout))
            {
                _commandTimeout = Convert.ToInt32(timeout);
            }
            else
            {
                _commandTimeout = 300;
            }

            // Starts log indentation at zero; the logged helpers raise it by one around each
            // command and lower it in finally, so the level returns to this value after each call
            // even when a command fails.
            Logger.IndentLevel = 0;

            // Pooling is switched off on a copy of the configured string, so each command run
            // through POSDB opens its own physical connection rather than reusing a pooled one;
            // GetCurrentDBConnectionString returns this changed string, not the configured one.
            PgSqlConnectionStringBuilder builder = new PgSqlConnectionStringBuilder(AppContext.CurrentConfiguration.ConnectionStrings.ConnectionStrings["POSLiteSQL"].ConnectionString) { Pooling = false };
            PgSqlConnection connection = new PgSqlConnection(builder.ConnectionString);

            // The PgSqlConnection here is never opened; it only serves to look up the Devart
            // provider factory, from which GenericDatabase creates its own connections for each
            // call.
            DbProviderFactory factory = DbProviderFactories.GetFactory(connection);
            POSDB = new GenericDatabase(builder.ConnectionString, factory);
        }

        /// <summary>
        /// Escapes a value that is embedded in a quoted SQL string literal
        /// </summary>
        /// <param name="value">Value to escape</param>
        /// <returns>Escaped value</returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles every single quote, so it's becomes it''s and the value stays inside the
            // surrounding quoted literal; a null input returns null, and concatenating that null
            // yields the empty literal ''. Only quotes are handled, so the value must still be
            // placed inside single quotes in the SQL text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Gets Packdef Details
        /// </summary>
        /// <returns>DataSet object having Packdef value</returns>
        /// 
        public DataSet GetPackdefDetails()
        {
            // Runs through the logged helper, so it uses _commandTimeout and writes the query and
            // error to the log before rethrowing; GetDataSet, used by the other Packdef readers,
            // does neither.
            string strSql = "Select * From Gateway.Packdef";
            return LoggedGetDataSet_Local(strSql);
        }

        /// <summary>
        /// Get data set for the given query
        /// </summary>
        /// <param name="query">Query to get data set object</param>
        /// <returns>Dataset object</returns>
        /// 
        public DataSet GetDataSet(string query)
        {
            // Runs the text as given, with no logging, no timeout override and no exception
            // handling, so errors reach the caller unchanged; most readers and the whole audit
            // sync go through this method.
            DbCommand oCommand = POSDB.GetSqlStringCommand(query);
            oCommand.CommandType = CommandType.Text;
            return POSDB.ExecuteDataSet(oCommand);
        }

        /// <summary>
        /// Update the Data version of Local & Web Database
        /// </summary>
        /// <param name="version">Version last installed</param>
        /// <param name="localCP">CP of local (POS) DB installed</param>
        /// <param name="webCP">CP of web (C&SE) DB installed</param>
        /// 
        public void UpdateHODataVersion_Local(string version, string localCP, string webCP)
        {
            // The UPDATE has no WHERE clause, so it writes every row of Gateway.Packdef; the
            // readers in this class always take row 0, which fits a table holding one row.
            // VersionUpdated is set to 1 on each call.
            string strSqlLocal = "UPDATE Gateway.Packdef SET DB_Version = '" + EscapeSqlLiteral(version) + "', CP = '" + EscapeSqlLiteral(localCP)
            + "', VersionUpdated = 1, WebCP ='" + EscapeSqlLiteral(webCP) + "'";
            RunLoggedExecuteNonQuery_Local(strSqlLocal);
        }

        /// <summary>
        /// Update enforcement information to local database
        /// </summary>
        /// <param name="versionEnforcementDet">Object that has info about version intended to be enforced</param>
        /// 
        public void UpdateEnforcementInfo(VersionEnforcementDet versionEnforcementDet)
        {
            // EnforcedDurationInDays is written unquoted as a number while the version and remarks
            // are escaped and quoted; like the other Packdef updates it changes every row.
            string strSqlLocal = string.Format("UPDATE GATEWAY.PACKDEF SET ENFORCEDVERSION = '{0}', EnforcementBufferDuration = {1}, VersionEnforcementRemarks = '{2}'",
                                               EscapeSqlLiteral(versionEnforcementDet.EnforcedVersion), versionEnforcementDet.EnforcedDurationInDays,EscapeSqlLiteral(versionEnforcementDet.VersionEnforcementRemarks));
            RunLoggedExecuteNonQuery_Local(strSqlLocal);
        }

        /// <summary>
        /// Update the enforcement info to Hist Table
        /// </summary>
        /// <param name="versionEnforcementDet">Object that has info about version intended to be enforced</param>
        /// 
        public void UpdateVersionEnforcementInfo(VersionEnforcementDet versionEnforcementDet)
        {
            // Passes the version, the server's current_timestamp, the fixed user 'SYSTEM', the
            // duration and the remarks; empty or null remarks become the SQL keyword null instead
            // of an empty string. With version v1, duration 7 and no remarks the final text reads
            // call P_UpdateVersionEnforcementInfo ('v1', current_timestamp, 'SYSTEM', 7, null);
            string strSql = "P_UpdateVersionEnforcementInfo ('" + EscapeSqlLiteral(versionEnforcementDet.EnforcedVersion) + "', current_timestamp, "+
                            string.Format("'SYSTEM', {0}, {1})",versionEnforcementDet.EnforcedDurationInDays, string.IsNullOrEmpty(versionEnforcementDet.VersionEnforcementRemarks)?"null":"'" + EscapeSqlLiteral(versionEnforcementDet.VersionEnforcementRemarks) +"'");

            // The CALL prefix lets PostgreSQL run the procedure from an ordinary text command, so
            // the helper keeps asStoredProc at false.
            strSql = "call " + strSql + ";";

            RunLoggedExecuteNonQuery_Local(strSql);
        }

        /// <summary>
        /// Update the enforcement info to Hist Table
        /// </summary>
        /// <param name="enforcedVersion">Version that need to be enforced</param>
        /// <param name="versionEnforcementRemarks">Reason or remarks for this version enforcement</param>
        public void UpdateVersionEnforcementInfo(string enforcedVersion, string versionEnforcementRemarks) 
        {
            // Same CALL as the other overload, except that the buffer duration is fixed at 3;
            // remarks follow the same null rule.
            string strSql = "P_UpdateVersionEnforcementInfo ('" + EscapeSqlLiteral(enforcedVersion) + "', current_timestamp, " +
                            "'SYSTEM', 3, " + (string.IsNullOrEmpty(versionEnforcementRemarks) ? "null" : "'" + EscapeSqlLiteral(versionEnforcementRemarks) + "'") + ")";

            strSql = "call " + strSql + ";";

            RunLoggedExecuteNonQuery_Local(strSql);
        }

        /// <summary>
        /// Get the current CP of the local database
        /// </summary>
        /// <returns>Current CP</returns>
        /// 
        public string GetCurrentCP()
        {
            // Returns row 0's CP column, or an empty string when Packdef has no rows; a DBNull CP
            // also comes back as an empty string through Convert.ToString.
            DataSet dsCP = GetDataSet("select * from Gateway.Packdef");
            if (dsCP.Tables[0].Rows.Count != 0)
            {
                return Convert.ToString(dsCP.Tables[0].Rows[0]["CP"]);
            }
            return "";
        }

        /// <summary>
        /// Get the Current Enforced version to which web server and tablet is to be (being) updated
        /// </summary>
        /// <returns>Version that is currently enforced to update web-server and tablet</returns>
        /// 
        public String GetCurrentEnforcedVersion()
        {
            // Same single-row read as GetCurrentCP, returning ENFORCEDVERSION or an empty string.
            DataSet dsEndorsedVersion = GetDataSet("select * from Gateway.Packdef");
            if (dsEndorsedVersion.Tables[0].Rows.Count != 0)
            {
                return Convert.ToString(dsEndorsedVersion.Tables[0].Rows[0]["ENFORCEDVERSION"]);
            }
            return "";
        }

        /// <summary>
        /// Get the last enforced version and datetime on which the version was made as enforced and returns the same in a Dictionary
        /// Dictionary.key as "LastSetVersion"
        /// Dictionary.Value as Last enforced version
        /// Dictionary.key as "VersionEnforcedAt"
        /// Dictionary.Value as "DateTime on when the particular version was made as enforced"
        /// </summary>
        /// <returns>Dictionary object that has 'Last enforced version' and when this was enforced</returns>
        /// 
        public Dictionary<string, string> GetLastEnforcedVersionDet()
        {
            // Joins the current enforced version with its history rows and keeps the earliest
            // enforcement time, formatted as day, abbreviated month name and four-digit year; the
            // inner join means a version with no history row produces no row at all.
            DataSet dsLastEnforcedVersion = GetDataSet("select p.enforcedversion as last_set_version, TO_CHAR(MIN(h.VERSIONENFORCEDAT), 'DD-Mon-YYYY') as version_enforced_at from gateway.packdef p " +
                            "inner join GATEWAY.VERSIONENFORCEMENTHISTORY h on p.enforcedversion = h.ENFORCEDVERSION group by p.enforcedversion");
            Dictionary<string, string> lastEnforcedVersionDet = new Dictionary<string, string>();
            // Keys are added only when exactly one grouped row comes back; zero rows (no Packdef
            // row or no matching history) or several rows (Packdef rows holding different
            // versions) give an empty dictionary, so callers must check for the keys before
            // reading them.
            if (dsLastEnforcedVersion.Tables[0].Rows.Count == 1)
            {
                lastEnforcedVersionDet.Add("LastSetVersion", Convert.ToString(dsLastEnforcedVersion.Tables[0].Rows[0]["last_set_version"]));
                lastEnforcedVersionDet.Add("VersionEnforcedAt", Convert.ToString(dsLastEnforcedVersion.Tables[0].Rows[0]["version_enforced_at"]));
            }

            return lastEnforcedVersionDet;
        }

        /// <summary>
        /// Check whether there are any store marked as LiveSync
        /// </summary>
        /// <returns>Returns number of stores for which the sync mode is live. (It'll return '0' if there is no store marked as LiveSync)</returns>
        public long GetLiveSyncStoreCount()
        {
            long liveSyncCount = 0;
            try
            {
                // COUNT(*) always returns exactly one row, so Rows[0] exists whenever the query
                // itself succeeds.
                liveSyncCount = Convert.ToInt64(GetDataSet("SELECT COUNT(*) AS COUNT FROM ADMSITE WHERE DATASYNCMODE = 'A'").Tables[0].Rows[0]["COUNT"].ToString());
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing ADMSITE table, is logged and reported as 0, so a
                // caller cannot tell a failed query from having no live-sync store.
                liveSyncCount = 0;
                Logger.LogToFile("Exception occured: " + ex.ToString());
            }
            return liveSyncCount;
        }

        /// <summary>
        /// Update the Swversion of Local Database
        /// </summary>
        /// <param name="swVersion">Software version last installed</param>
        /// 
        public void UpdateSWVersion_Local(string swVersion)
        {
            // Sets SW_Version on every Packdef row; the value is escaped and quoted.
            string strSqlLocal = "UPDATE Gateway.Packdef SET SW_Version = '" + EscapeSqlLiteral(swVersion) + "'";
            RunLoggedExecuteNonQuery_Local(strSqlLocal);
        }

        /// <summary>
        /// Update the webCP(CP of C&P Server PICWEB) of Local Database
        /// </summary>
        /// <param name="webCP"></param>
        /// 
        public void UpdateWebCP_Local(string webCP)
        {
            // Sets only WebCP and leaves DB_Version and CP as they are, whereas
            // UpdateHODataVersion_Local writes all three.
            string strSqlLocal = "UPDATE Gateway.Packdef SET WebCP = '" + EscapeSqlLiteral(webCP) + "'";
            RunLoggedExecuteNonQuery_Local(strSqlLocal);
        }

        /// <summary>
        /// Gets License Details for display in remoteclient
        /// </summary>
        /// <returns></returns>
        /// 
        public DataSet GetLicenseDetails()
        {
            DataSet retDs = new DataSet();
            retDs = GetDataSet("SELECT * FROM PG_TABLES WHERE TABLENAME = 'LICSSETTING'");
            if (retDs.Tables.Count > 0)
            {
                return GetDataSet("SELECT * FROM licssetting");
            }
            else
            {
                return retDs;
            }
        }

        /// <summary>
        /// Gets the current database connection string
        /// </summary>
        /// <returns></returns>
        public string GetCurrentDBConnectionString()
        {
            // Returns the string POSDB was built with, that is the configured POSLiteSQL string
            // after the builder set Pooling=false, so its text can differ from
            // GetCurrentSystemConnectionString.
            return POSDB.ConnectionString;
        }

        /// <summary>
        /// Gets the current system connection string
        /// </summary>
        /// <returns></returns>
        /// 
        public string GetCurrentSystemConnectionString()
        {
            string connectionStr = string.Empty;
            // Reads the configured POSLiteSQL string directly, without the pooling change made in
            // the constructor.
            connectionStr = AppContext.CurrentConfiguration.ConnectionStrings.ConnectionStrings["POSLiteSQL"].ConnectionString;

            return connectionStr;
        }

        /// <summary>
        /// Updates Patch History STatus to Success/Failure
        /// </summary>
        /// <param name="version"></param>
        /// <param name="status"></param>
        /// 
        public void UpdatePatchHistoryStatus(string version, int status)
        {
            // Status is written as an unquoted integer; every Patch_History row whose
            // Patch_Version equals the escaped version is updated, and zero matching rows is not
            // an error.
            string patchHistStatus = string.Format("Update GATEWAY.Patch_History SET Status = {0} where Patch_Version = '{1}'", status, EscapeSqlLiteral(version));
            RunLoggedExecuteNonQuery_Local(patchHistStatus);
        }

        /// <summary>
        /// Logged wrapper for db call.
        /// To handle any exceptions in addition to logging all query/SP call to separate log file
        /// </summary>
        /// <param name="query"></param>
        /// <remarks>Used primarily for all SELECT commands and calls with return values</remarks>
        /// <returns></returns>
        private DataSet LoggedGetDataSet_Local(string query)
        {
            // Stays null only on the failure path, which always rethrows, so callers never receive
            // null from this method.
            DataSet dsRet = null;
            try
            {
                DbCommand command = POSDB.GetSqlStringCommand(query);
                // Applies _commandTimeout, which the plain GetDataSet does not.
                command.CommandTimeout = _commandTimeout;
                dsRet = POSDB.ExecuteDataSet(command);
            }
            catch (Exception exc)
            {

                // Logs the SQL text ahead of the error so the failing statement can be found in
                // the log; throw; rethrows the original exception with its stack trace.
                Logger.LogToFile(query);
                Logger.LogError(exc);
                throw;
            }

            return dsRet;
        }

        /// <summary>
        /// Helper method to take care of logging command details. This assumes query string passed in is a regular non query. 
        /// To handle SP calls, pass in as true to set the command type to stored proc.
        /// </summary>
        /// <param name="sqlText">Query to be executed</param>
        /// <param name="asStoredProc">Whether the sql text passed in is a SP call Or not! Default is simple Select Query</param>
        private void RunLoggedExecuteNonQuery_Local(string sqlText, bool asStoredProc = false)
        {
            try
            {
                // Raised before anything can throw and lowered in finally, so indentation stays
                // balanced on success and failure alike.
                Logger.IndentLevel++;
                DbCommand command = POSDB.GetSqlStringCommand(sqlText);
                
                // With asStoredProc true the text must be a bare procedure name, since
                // CommandType.StoredProcedure treats it as one; every caller in this class passes
                // SQL text and keeps the default false.
                if (asStoredProc)
                {
                    command.CommandType = CommandType.StoredProcedure;
                }
                else
                {
                    command.CommandType = CommandType.Text;
                }

                command.CommandTimeout = _commandTimeout;
                POSDB.ExecuteNonQuery(command);
            }
            catch (Exception exc)
            {
                // Logs the full SQL text and the exception, then rethrows so the caller decides
                // what happens; nothing is rolled back, so earlier statements of a multi-step
                // caller remain applied.
                Logger.LogToFile(sqlText);
                Logger.LogError(exc);
                throw;
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// Helper method to take care of logging command details. This assumes query command 
        /// </summary>
        /// <param name="command"></param>
        /// <remarks>Used for SELECT or DML or stored procedure calls with multiple ref cursor params.</remarks>
        private void RunLoggedExecuteNonQuery_Local(DbCommand command)
        {
            try
            {
                Logger.IndentLevel++;
                // Unlike the string overload, this one writes the command text to the log before
                // running it, on success as well as on failure.
                Logger.LogToFile(string.Format("Running command: {0}", command.CommandText));
                command.CommandTimeout = _commandTimeout;
                // A command already bound to a connection runs on that connection, which must then
                // be open; unbound commands, such as those created by POSDB.GetSqlStringCommand in
                // this class, go through POSDB, which supplies a connection and closes it
                // afterwards.
                if (command.Connection != null)
                {
                    command.ExecuteNonQuery();
                }
                else
                {
                    POSDB.ExecuteNonQuery(command);
                }
            }
            catch (Exception exc)
            {
                string parameterDetails = "Parameter collection state: " + Environment.NewLine;
                // On failure every parameter's name, DbType and value is written out, with a null
                // value shown as empty, before the exception is logged and rethrown; for the
                // DELETE commands in the audit sync this records the table name that was passed.
                foreach (DbParameter param in command.Parameters)
                {
                    parameterDetails += "Name: " + param.ParameterName + " Type: " + param.DbType.ToString() + " Value: " + ((param.Value != null) ? param.Value.ToString() : "") + Environment.NewLine;
                }
                Logger.LogToFile(parameterDetails);
                Logger.LogError(exc);
                throw;
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// Method to check whether current machine is a server box
        /// We'll check if there is TORDARIXScheduler installed for this
        /// </summary>
        /// <returns>Return True or False depending on whether it is a server box(For Server box,it returns 'True')</returns>
        /// 
        private bool IsServerMachine()
        {
            // The service scan runs once per instance; later calls return the cached answer.
            if (!_serverMachineResolutionDone)
            {
                bool isSchedRunning = false;
                string schedSrv = "TORDARIXScheduler";

                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController controller in services)
                {
                    // Compares the service name exactly, including case, and only checks that the
                    // service is installed: a stopped service also counts. The loop keeps going
                    // after a match, which does not change the result.
                    if (controller.ServiceName == schedSrv)
                    {
                        isSchedRunning = true;
                    }
                }

                _isServerMachine = isSchedRunning;
                _serverMachineResolutionDone = true;
            }
            return _isServerMachine;
        }

        /// <summary>
        /// Create SQL Date String compatible for given DBType
        /// </summary>
        /// <param name="dateToConvert">DateTime object that is to be converted to SQL date or date time string</param>
        /// <param name="considerTimePart">Whether to consider time part or not</param>
        /// <returns>SQL Date string compatible for given DBType</returns>
        /// 
        private string CreateSQLDateString(DateTime dateToConvert, bool considerTimePart)
        {
            // Returns SQL Server CONVERT expressions: style 20 with the yyyy-MM-dd HH:mm:ss layout
            // when the time part matters, style 112 with the compact yyyyMMdd layout for a date
            // alone.
            if (considerTimePart)
                return "CONVERT(datetime, '" + dateToConvert.ToString("yyyy-MM-dd HH:mm:ss") + "', 20)";
            else
                return "CONVERT(date, '" + dateToConvert.ToString("yyyyMMdd") + "', 112)";
        }

        /// <summary>
        /// Resets the Run status indicator DB Schema Auto-Update in TORDARIX database of production schema
        /// </summary>
        public void ResetDBPatchRunStatus_Local()
        {
            // Goes through POSDB.ExecuteScalar directly, so this count runs with the default
            // command timeout and is not logged; COUNT(1) always yields one row.
            int count = Convert.ToInt32(POSDB.ExecuteScalar(CommandType.Text, "SELECT COUNT(1) FROM DBUpdateStatus"));
            // An empty table gets a single row holding 0; otherwise every existing row is set to
            // 0, so after the first call one row exists and later calls only update it. The INSERT
            // names no columns, so the 0 goes into the table's first column.
            if (count == 0)
            {
                string insertStatusInDB = "Insert Into DBUpdateStatus Values (0)";
                RunLoggedExecuteNonQuery_Local(insertStatusInDB);
            }
            else
            {
                string strSql = "UPDATE DBUpdateStatus SET UpdStatus = 0";
                RunLoggedExecuteNonQuery_Local(strSql);
            }
        }

        /// <summary>
        /// Gets the current Run status of the Schema Auto-Update in TORDARIX database of production schema
        /// </summary>
        /// <returns> DB Patch run status </returns>
        public int GetDBPatchRunStatus_Local()
        {
            string strSql = "Select UpdStatus from DBUpdateStatus";
            DataSet dsUpdStatus = LoggedGetDataSet_Local(strSql);

            // With no status row the run status reads as 0, the same value
            // ResetDBPatchRunStatus_Local writes, so a missing row and a reset row look alike to
            // callers.
            if (dsUpdStatus.Tables[0].Rows.Count > 0)
            {
                return Convert.ToInt32(dsUpdStatus.Tables[0].Rows[0]["UpdStatus"]);
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Get SW Serial Number
        /// </summary>
        /// <returns>SW Serial Number</returns>
        public string GetSWSerialNo()
        {
            // Same Packdef row-0 read as GetCurrentCP, returning SW_Serial or an empty string.
            DataSet dsSWSerial = GetDataSet("select * from Gateway.Packdef");
            if (dsSWSerial.Tables[0].Rows.Count != 0)
            {
                return Convert.ToString(dsSWSerial.Tables[0].Rows[0]["SW_Serial"]);
            }
            return "";
        }

        /// <summary>
        /// Method to Lock or Unlock Tordarix
        /// </summary>
        /// <param name="lockSchema">lockSchema to true if we want to lock TORDARIX, lockSchema to false if we want to unlock TORDARIX</param>
        /// 
        public void LockUnlockTORDARIX(bool lockSchema)
        {
            string strSql = "";
            // Locking writes LOCKED='Y' together with the application and reason text; unlocking
            // writes 'N' and empties both, so the reason text is present only while locked. Both
            // forms change every Packdef row.
            if (lockSchema == true)
            {
                strSql = "UPDATE GATEWAY.PACKDEF SET LOCKED = 'Y', APPLICATION = 'AutoUpdate', REASON = 'TORDARIX version update is in progress'";
            }
            else
            {
                strSql = "UPDATE GATEWAY.PACKDEF SET LOCKED = 'N', APPLICATION = '', REASON = ''";
            }
            RunLoggedExecuteNonQuery_Local(strSql);
        }
        public void ResetSessionInGDSQueue()
        {
            try
            {
                // Clears SESSION_ID on every queue row that has one; rows already null are left
                // alone by the WHERE clause.
                string strSql = "UPDATE GDS2_EVENT_QUEUE SET SESSION_ID = null WHERE SESSION_ID IS NOT NULL";
                Logger.LogToFile("Going to execute query...");
                RunLoggedExecuteNonQuery_Local(strSql);
                Logger.LogToFile("Execution done");
            }
            catch (Exception ex)
            {
                // The helper has already logged the SQL and the full exception; this adds a short
                // message and rethrows the same exception.
                Logger.LogToFile("Failed to update session id. Reason: " + ex.Message + " ");
                throw;
            }
        }

        /// <summary>
        /// Reset/close all unclosed sessions 
        /// </summary>
        public void ResetSessionEndTime()
        {
            try
            {
                // AppContext.SystemDateDBFn is spliced in unquoted, so it must hold a database
                // expression that the server evaluates to the current date; only sessions whose
                // ENDTIME is null receive it, so closed sessions keep their original end time.
                string strSql = "UPDATE GDS2_SUBSCR_SESSION SET ENDTIME = " + AppContext.SystemDateDBFn + " WHERE ENDTIME IS NULL";
                Logger.LogToFile("Going to execute query...");
                RunLoggedExecuteNonQuery_Local(strSql);
                Logger.LogToFile("Execution done");
            }
            catch (Exception ex)
            {
                Logger.LogToFile("Failed to update session end time. Reason: " + ex.Message + " ");
                throw;
            }
        }

        /// <summary>
        /// Checks for any stores that have live sync enabled
        /// </summary>
        /// <returns>True if any stores are in Live Sync mode</returns>
        public bool IsAnyStoreLiveSyncEnabled()
        {
            bool storesPresent = false;
            try
            {
                string strSql = "SELECT * FROM ADMSITE WHERE DATASYNCMODE = 'A'";
                // Loads every matching row only to test for at least one; like
                // GetLiveSyncStoreCount, a failure is logged and reported as false.
                if (GetDataSet(strSql).Tables[0].Rows.Count >= 1)
                {
                    storesPresent = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogToFile("Exception occured: " + ex.ToString());
            }
            return storesPresent;
        }
        /// <summary>
        /// Sync With Additional Column and new Audit Module in child tables
        /// </summary>
        public void SyncNewAuditTablesWithBaseTables()
        {
            // Aligns the live audit set-up with the AUD2 metadata in order: migrate old active
            // modules, activate mandatory modules, follow logged base-table DDL changes, add
            // tables and excluded columns new to metadata, drop triggers of removed tables, drop
            // removed excluded columns, then recreate missing or non-enabled triggers.
            // AUD2_ACTIVE_MODULE, AUD2_ACTIVE_TABLE and AUD2_ACTIVE_TAB_COL record what is set up;
            // each step compares them with AUD2_MODULE, AUD2_TABLE and AUD2_TAB_COL using EXCEPT,
            // so recorded work is not repeated. Any exception stops the whole method.
            string strSql = null;

            #region 1. Migration from Old ACTIVE MODULE to AUD2 ACTIVE MODULE ....
            // COALESCE prefers an old module's NEW_SHORTCODE: a row with SHORTCODE INV and
            // NEW_SHORTCODE INVX yields INVX, one without a new code yields INV. EXCEPT drops
            // codes already in AUD2_ACTIVE_MODULE and also removes duplicates, so each pending
            // code appears once.
            strSql = "SELECT DISTINCT(COALESCE(NEW_SHORTCODE, SHORTCODE)) AS SHORTCODE FROM AUD_ACTIVE_MODULE EXCEPT SELECT DISTINCT(SHORTCODE) FROM AUD2_ACTIVE_MODULE";
            DataSet dsTable = null;
            dsTable = GetDataSet(strSql);
            if (dsTable != null && dsTable.Tables[0].Rows.Count > 0)
            {
                Logger.LogToFile("Going to Migrate from Old Active Modules to new Audit modules ...");
                foreach (DataRow drModuleShortCode in dsTable.Tables[0].Rows)
                {
                    string strModuleShortCode = drModuleShortCode["SHORTCODE"].ToString();
                    Logger.LogToFile("Going to Enable Audit for module shortcode : " + strModuleShortCode);
                    // Tables that AUD2_TABLE lists for the module but that are not yet active for
                    // it; module codes are upper-cased on both sides, so case differences in the
                    // metadata do not matter.
                    strSql = string.Format("SELECT TABLE_NAME FROM AUD2_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{0}'EXCEPT SELECT TABLE_NAME FROM AUD2_ACTIVE_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{1}'", strModuleShortCode.ToUpper(), strModuleShortCode.ToUpper());
                    DataSet dsNewAudTab = GetDataSet(strSql);
                    // Excluded columns are fetched once for the whole module; the recording step
                    // later picks out each table's rows from this set with DataTable.Select.
                    strSql = string.Format("SELECT EXCLUDE_UPDATE_OF_COLUMN,TABLE_NAME FROM AUD2_TAB_COL WHERE UPPER(MODULE_SHORTCODE) = '{0}'EXCEPT SELECT EXCLUDE_UPDATE_OF_COLUMN,TABLE_NAME FROM AUD2_ACTIVE_TAB_COL WHERE UPPER(MODULE_SHORTCODE) = '{1}'", strModuleShortCode.ToUpper(), strModuleShortCode.ToUpper());
                    DataSet dsNewAudTabCol = GetDataSet(strSql);

                    if (dsNewAudTab != null && dsNewAudTab.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drTable in dsNewAudTab.Tables[0].Rows)
                        {
                            string strTableName = drTable["TABLE_NAME"].ToString();
                            // strTableName comes from AUD2_TABLE, so the module-name lookup finds
                            // a row as long as AUD2_MODULE holds that table's shortcode; otherwise
                            // it throws and the whole sync stops.
                            string strModuleName = GetAud2ModuleName(strTableName);
                            string tabGlobalName = "AUD2_" + strTableName;

                            Logger.LogToFile("BASE TABLE NAME : " + strTableName);
                            Logger.LogToFile("MODULE NAME: " + strModuleName);
                            Logger.LogToFile("AUDIT TABLE NAME: " + tabGlobalName);

                            // Migration to Audit table(Creation) in Audit DB 
                            strSql = "SELECT * FROM information_schema.tables WHERE TABLE_TYPE = 'BASE TABLE' AND UPPER(TABLE_NAME) =  '" + tabGlobalName.ToUpper() + "'";
                            // Looks the audit table up by upper-cased name among base tables of
                            // any schema, so an AUD2_ table that already exists is reused and
                            // never recreated.
                            if (GetDataSet(strSql).Tables[0].Rows.Count == 0)
                            {
                                Logger.LogToFile("Creating audit table as : " + tabGlobalName);
                                // CREATE TABLE AS gives the audit table the columns of aud2_dual
                                // followed by every base-table column with the same types; no
                                // filter is applied, so it also receives the rows of that cross
                                // join.
                                strSql = "create table " + tabGlobalName + " as select a.*, b.* from aud2_dual a,  " + strTableName + " b";
                                RunLoggedExecuteNonQuery_Local(strSql);

                                List<string> indexCommandList = new List<string>();

                                string tableShortName = string.Empty;
                                // If AUD2_TABLE holds several short names for the table, the loop
                                // keeps the last one read; an empty or missing short name makes
                                // GetIndexScript name the indexes after the audit table.
                                strSql = string.Format("SELECT TABLE_SHORT_NAME FROM AUD2_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{0}' AND UPPER(TABLE_NAME) = '{1}'",
                                                        strModuleShortCode.ToUpper(), strTableName.ToUpper());
                                DataSet dsT = GetDataSet(strSql);
                                if (dsT != null && dsT.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow drT in dsT.Tables[0].Rows)
                                    {
                                        tableShortName = drT["TABLE_SHORT_NAME"]?.ToString();
                                        Logger.LogToFile("Table Short Name : " + tableShortName);
                                    }
                                }

                                // An empty list comes back when the base table has no primary key,
                                // and the audit table then gets no indexes.
                                indexCommandList = GetIndexScript(strTableName, tabGlobalName, tableShortName);
                                if(indexCommandList != null && indexCommandList.Count > 0)
                                {
                                    foreach (string str in indexCommandList)
                                    {
                                        RunLoggedExecuteNonQuery_Local(str);
                                    }                                    
                                }
                            }
                            else
                            {
                                Logger.LogToFile(tabGlobalName + " is already created...");
                            }

                            // Migration to Audit table trigger script generation
                            strSql = "SELECT * FROM AUD2_ACTIVE_TABLE WHERE UPPER(TABLE_NAME) = '" + strTableName.ToUpper() + "' AND UPPER(MODULE_SHORTCODE) = '" + strModuleShortCode.ToUpper() + "'";
                            var drActiveTableToDisableAud = GetDataSet(strSql);
                            if (drActiveTableToDisableAud != null && drActiveTableToDisableAud.Tables[0].Rows.Count == 0)
                            {
                                Logger.LogToFile("Creating trigger script....");
                                // AUDCONFIG tables get no audit trigger, only the view below; the
                                // ?. keeps a null shortcode from throwing and treats it as not
                                // AUDCONFIG.
                                if (strModuleShortCode?.ToUpper() != "AUDCONFIG")
                                {
                                    Logger.LogToFile("Fetching the trigger function script.");
                                    // The trigger function is created before the trigger because
                                    // CREATE TRIGGER ... EXECUTE PROCEDURE fails when the named
                                    // function does not exist yet.
                                    string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, strModuleShortCode, strModuleName);
                                    Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                                    string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                                    RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                                    Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                                    Logger.LogToFile("GetTriggerCreationScriptPG");
                                    string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, strModuleShortCode, strModuleName);
                                    // Dropping T_<table>_AUD2 first lets the following CREATE
                                    // TRIGGER succeed when the trigger already exists; IF EXISTS
                                    // keeps the drop from failing on a first run, and PostgreSQL
                                    // folds the unquoted upper-case name to the lower-case
                                    // t_<table>_aud2 that the template creates.
                                    RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                                           + strTableName + "  CASCADE");
                                    Logger.LogToFile("If same trigger exists then we drop it.");
                                    Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                                    string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                                    RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                                    Logger.LogToFile("GetTriggerScript Execution Completed.");
                                }
                                else
                                {
                                    Logger.LogToFile("TRIGGER SCRIPT WILL NOT GENERATE FOR AUDCONFIG MODULE....");
                                }
                                Logger.LogToFile("Fetching the view script.");
                                // The view text is taken whole from AUD2_TABLE.AUDIT_VIEW_SCRIPT
                                // and run through ExecuteNonQuery after the old V_AUD2_ view is
                                // dropped, so a definition whose columns changed can still be
                                // created.
                                string viewScript = GetViewScriptForENabledModel(strTableName, strModuleShortCode);
                                Logger.LogToFile("View script fetching completed.");
                                RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                                Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                                Logger.LogToFile("Create the view in PG");
                                ExecuteNonQuery(viewScript);
                                Logger.LogToFile("GetViewScript Execution Completed.");
                            }
                        }
                    }
                    else
                    {
                        Logger.LogToFile("No auditable table is found from the metadata for module shortcode : " + strModuleShortCode);
                    }

                    #region Delete Metadata from old Active Module Table (Not required but we are doing it for housekeeping activity)
                    // Finds the old module rows that map to this code through either NEW_SHORTCODE
                    // or SHORTCODE, so the old triggers of a renamed module are still found under
                    // its former code.
                    strSql = string.Format("SELECT SHORTCODE FROM AUD_ACTIVE_MODULE WHERE UPPER(NEW_SHORTCODE) = '{0}' OR UPPER(SHORTCODE) = '{1}'", strModuleShortCode.ToUpper(), strModuleShortCode.ToUpper());
                    var drActiveModule = GetDataSet(strSql);
                    if (drActiveModule != null && drActiveModule.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in drActiveModule.Tables[0].Rows)
                        {
                            string strModuleCode = dr["SHORTCODE"]?.ToString();
                            Logger.LogToFile("Actual Old Shortcode : " + strModuleCode);

                            // Old active tables are looked up under the former SHORTCODE read from
                            // that row, not under the new code.
                            strSql = string.Format("SELECT TABLE_NAME FROM AUD_ACTIVE_TABLE where UPPER(MODULE_SHORTCODE) = '{0}'", strModuleCode?.ToUpper());
                            var drActiveTable = GetDataSet(strSql);
                            Logger.LogToFile("Going to disbale Old Active Audit.....");
                            if (drActiveTable != null && drActiveTable.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow drActive in drActiveTable.Tables[0].Rows)
                                {
                                    string strActiveTableName = drActive["TABLE_NAME"].ToString();
                                    Logger.LogToFile("Going to drop trigger for table : " + strActiveTableName);

                                    // Drop Trigger - Audit trigger is removed from base tables
                                    Logger.LogToFile("Dropping audit trigger for base table.");
                                    // Removes the trigger t_<table>_aud and its function
                                    // t_<table>_aud$<table>() from the old scheme; both statements
                                    // use IF EXISTS, so a repeated migration or a table that never
                                    // had them passes without error.
                                    strSql = "DROP TRIGGER  IF EXISTS  t_" + strActiveTableName + "_aud  ON " + strActiveTableName + "  CASCADE";
                                    Logger.LogToFile("Executing the Sql : " + strSql);
                                    RunLoggedExecuteNonQuery_Local(strSql);

                                    // Drop Trigger Function
                                    strSql = "DROP FUNCTION IF EXISTS t_" + strActiveTableName + "_aud" + "$" + strActiveTableName + "()";
                                    RunLoggedExecuteNonQuery_Local(strSql);
                                }
                            }
                            else
                            {
                                Logger.LogToFile("Table not found for shortcode : " + strModuleCode + "...... ");
                            }
                        }
                    }
                    else
                    {
                        Logger.LogToFile("No active module is found for shortcode/newshortcode: " + strModuleShortCode);
                    }
                    #endregion

                    #region Model Migration - Moving endorsed model to active model which will be used for future refernce (As we have introduced active model, we wont need to go to endorsement table again)
                    // Eevrything is done till here, now we make eligible endorsement as available for future reference
                    if (dsNewAudTab != null && dsNewAudTab.Tables[0].Rows.Count > 0)
                    {
                        Logger.LogToFile("Going to insert into AUD2_ACTIVE_TABLE and AUD2_ACTIVE_TAB_COL...");
                        foreach (DataRow dr in dsNewAudTab.Tables[0].Rows)
                        {
                            string strTableName = dr["TABLE_NAME"].ToString();
                            string moduleName = GetAud2ModuleName(strTableName);
                            string tabGlobalName = "AUD2_" + strTableName;

                            Logger.LogToFile("Inserting into AUD2_ACTIVE_TABLE for table : " + strTableName);
                            // The shortcode is stored as computed at the top, which for a renamed
                            // module is its NEW_SHORTCODE.
                            strSql = string.Format("INSERT INTO AUD2_ACTIVE_TABLE (MODULE_SHORTCODE, TABLE_NAME) VALUES ('{0}', '{1}')",strModuleShortCode,strTableName);
                            ExecuteNonQuery(strSql);

                            Logger.LogToFile("Fetching columns details for table: " + strTableName);
                            // Picks this table's rows out of the module's excluded-column set; a
                            // table with no excluded columns gets only its AUD2_ACTIVE_TABLE row.
                            foreach (DataRow dr2 in dsNewAudTabCol.Tables[0].Select("TABLE_NAME = '" + strTableName + "'"))
                            {
                                string strColName = dr2["EXCLUDE_UPDATE_OF_COLUMN"].ToString();

                                Logger.LogToFile("Inserting into AUD2_ACTIVE_TAB_COL....");
                                strSql = string.Format("INSERT INTO AUD2_ACTIVE_TAB_COL (MODULE_SHORTCODE, TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN) VALUES ('{0}', '{1}', '{2}')", strModuleShortCode, strTableName, strColName);
                                ExecuteNonQuery(strSql);
                            }

                        }
                        Logger.LogToFile("Inserting in AUD2_ACTIVE_MODULE");
                        // Adding the code to AUD2_ACTIVE_MODULE is what removes it from the
                        // migration query on later runs; this only happens when the module had
                        // pending tables, so a module whose tables were all active already is not
                        // added here and is returned by that query again next run.
                        string inActiveModule = string.Format("Insert into AUD2_ACTIVE_MODULE(SHORTCODE) Values ('{0}')", strModuleShortCode);
                        ExecuteNonQuery(inActiveModule);
                    }
                    #endregion

                    Logger.LogToFile("Migration of Moduleshortcode : " + strModuleShortCode + " is completed....");
                    Logger.LogToFile("=====================================================================");
                }
                Logger.LogToFile("All old active module is activated in new audit module....");
            }
            else
            {
                Logger.LogToFile("Migration from old to new module is already done....");
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            #region 2. Activation eligible mandatory module ....
            // Activate mandatory modules if not already activated
            strSql = "SELECT * FROM ADMOU WHERE CINNO IS NOT NULL";
            DataSet dsCntOu = GetDataSet(strSql);
            if (dsCntOu != null && dsCntOu.Tables[0].Rows.Count > 0)
            {
                // Mandatory modules not yet in AUD2_ACTIVE_MODULE; each one goes through the same
                // table, index, trigger, view and recording steps as in the migration, without the
                // old-trigger clean-up.
                strSql = "SELECT SHORTCODE FROM AUD2_MODULE WHERE ISMANDATORY = 'Y'EXCEPT SELECT SHORTCODE FROM AUD2_ACTIVE_MODULE";

                Logger.LogToFile("Going to activate all mandatory modules....");

                DataSet dsAud2ModulesList = GetDataSet(strSql);
                if (dsAud2ModulesList != null && dsAud2ModulesList.Tables[0].Rows.Count > 0)
                {
                    Logger.LogToFile("Mandatory modules count(s) which are not activated : " + dsAud2ModulesList.Tables[0].Rows.Count.ToString());
                    foreach (DataRow drModuleShortCode in dsAud2ModulesList.Tables[0].Rows)
                    {
                        string strModuleShortCode = drModuleShortCode["SHORTCODE"].ToString();

                        Logger.LogToFile("Going to activate module short code : " + strModuleShortCode);
                        // Same pending-table and excluded-column queries as the migration, keyed
                        // by the mandatory module's code.
                        strSql = string.Format("SELECT TABLE_NAME FROM AUD2_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{0}'EXCEPT SELECT TABLE_NAME FROM AUD2_ACTIVE_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{1}' ", strModuleShortCode.ToUpper(), strModuleShortCode.ToUpper());
                        DataSet dsNewAudTab = GetDataSet(strSql);

                        strSql = string.Format("SELECT EXCLUDE_UPDATE_OF_COLUMN,TABLE_NAME FROM AUD2_TAB_COL WHERE UPPER(MODULE_SHORTCODE) = '{0}'EXCEPT SELECT EXCLUDE_UPDATE_OF_COLUMN,TABLE_NAME FROM AUD2_ACTIVE_TAB_COL WHERE UPPER(MODULE_SHORTCODE) = '{1}'", strModuleShortCode.ToUpper(), strModuleShortCode.ToUpper());
                        DataSet dsNewAudTabCol = GetDataSet(strSql);

                        if (dsNewAudTab != null && dsNewAudTab.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drTable in dsNewAudTab.Tables[0].Rows)
                            {
                                string strTableName = drTable["TABLE_NAME"].ToString();
                                // moduleName is handed to the trigger function script, where it
                                // fills the <v_audit_module_name> placeholder.
                                string moduleName = GetAud2ModuleName(strTableName);
                                string tabGlobalName = "AUD2_" + strTableName;

                                Logger.LogToFile("Base Table : " + strTableName);
                                Logger.LogToFile("Module Name: " + moduleName);
                                Logger.LogToFile("Audit Table Name : " + tabGlobalName);

                                strSql = "SELECT * FROM information_schema.tables WHERE TABLE_TYPE = 'BASE TABLE' AND UPPER(TABLE_NAME) =  '" + tabGlobalName.ToUpper() + "'";
                                if (GetDataSet(strSql).Tables[0].Rows.Count == 0)
                                {
                                    strSql = "create table " + tabGlobalName + " as select a.*, b.* from aud2_dual a,  " + strTableName + " b";
                                    RunLoggedExecuteNonQuery_Local(strSql);

                                    List<string> indexCommandList = new List<string>();

                                    string tableShortName = string.Empty;
                                    strSql = string.Format("SELECT TABLE_SHORT_NAME FROM AUD2_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{0}' AND UPPER(TABLE_NAME) = '{1}'",
                                                            strModuleShortCode.ToUpper(), strTableName.ToUpper());
                                    DataSet dsT = GetDataSet(strSql);
                                    if (dsT != null && dsT.Tables[0].Rows.Count > 0)
                                    {
                                        foreach (DataRow drT in dsT.Tables[0].Rows)
                                        {
                                            tableShortName = drT["TABLE_SHORT_NAME"]?.ToString();
                                            Logger.LogToFile("Table Short Name : " + tableShortName);
                                        }
                                    }

                                    indexCommandList = GetIndexScript(strTableName, tabGlobalName, tableShortName);
                                    // GetIndexScript always returns a list, possibly empty, so
                                    // looping over it directly cannot fail on null.
                                    foreach (string str in indexCommandList)
                                    {
                                        RunLoggedExecuteNonQuery_Local(str);
                                    }
                                }
                                else
                                {
                                    Logger.LogToFile("Audit table : " + tabGlobalName + " is already created...");
                                }

                                // TABLE_NAME is matched exactly as read from AUD2_TABLE; only the
                                // module code is upper-cased in this check.
                                strSql = "SELECT * FROM AUD2_ACTIVE_TABLE WHERE TABLE_NAME = '" + strTableName + "' AND UPPER(MODULE_SHORTCODE) = '" + strModuleShortCode.ToUpper() + "'";
                                var drActiveTableToDisableAud = GetDataSet(strSql);
                                if (drActiveTableToDisableAud != null && drActiveTableToDisableAud.Tables[0].Rows.Count == 0)
                                {
                                    if (strModuleShortCode?.ToUpper() != "AUDCONFIG")
                                    {
                                        Logger.LogToFile("Fetching the trigger function script.");
                                        string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, strModuleShortCode, moduleName);
                                        Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                                        string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                                        RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                                        Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                                        Logger.LogToFile("GetTriggerCreationScriptPG");
                                        string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, strModuleShortCode, moduleName);
                                        RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                                               + strTableName + "  CASCADE");
                                        Logger.LogToFile("If same trigger exists then we drop it.");
                                        Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                                        string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                                        RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                                        Logger.LogToFile("GetTriggerScript Execution Completed.");
                                    }
                                    else
                                    {
                                        Logger.LogToFile("TRIGGER SCRIPT WILL NOT GENERATE FOR AUDCONFIG MODULE....");
                                    }
                                    Logger.LogToFile("Fetching the view script.");
                                    string viewScript = GetViewScriptForENabledModel(strTableName, strModuleShortCode);
                                    Logger.LogToFile("View script fetching completed.");
                                    RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                                    Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                                    Logger.LogToFile("Create the view in PG");
                                    ExecuteNonQuery(viewScript);
                                    Logger.LogToFile("GetViewScript Execution Completed.");
                                }
                            }
                        }

                        #region Insertion for all tables to the AUD2_ACTIVE_TABLE and AUD2_ACTIVE_TAB_COL
                        // Eevrything is done till here, now we make eligible endorsement as available for future reference
                        if (dsNewAudTab != null && dsNewAudTab.Tables[0].Rows.Count > 0)
                        {
                            Logger.LogToFile("Inserting into AUD2_ACTIVE_TABLE and AUD2_ACTIVE_TAB_COL....");
                            foreach (DataRow dr in dsNewAudTab.Tables[0].Rows)
                            {
                                string strTableName = dr["TABLE_NAME"].ToString();
                                string moduleName = GetAud2ModuleName(strTableName);
                                string tabGlobalName = "AUD2_" + strTableName;

                                Logger.LogToFile("Going to insert into AUD2_ACTIVE_TABLE & COL for table name : " + strTableName);
                                strSql = string.Format("INSERT INTO AUD2_ACTIVE_TABLE (MODULE_SHORTCODE, TABLE_NAME) VALUES ('{0}', '{1}')", strModuleShortCode, strTableName);
                                ExecuteNonQuery(strSql);

                                Logger.LogToFile("Fetching columns details for table: " + strTableName);
                                foreach (DataRow dr2 in dsNewAudTabCol.Tables[0].Select("TABLE_NAME = '" + strTableName + "'"))
                                {
                                    string strColName = dr2["EXCLUDE_UPDATE_OF_COLUMN"].ToString();

                                    Logger.LogToFile("Inserting into AUD2_ACTIVE_TAB_COL....");
                                    strSql = string.Format("INSERT INTO AUD2_ACTIVE_TAB_COL (MODULE_SHORTCODE, TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN) VALUES ('{0}', '{1}', '{2}')", strModuleShortCode, strTableName, strColName);
                                    ExecuteNonQuery(strSql);
                                }
                            }

                            Logger.LogToFile("Inserting in AUD2_ACTIVE_MODULE");
                            string inActiveModule = string.Format("Insert into AUD2_ACTIVE_MODULE(SHORTCODE) Values ('{0}')", strModuleShortCode);
                            ExecuteNonQuery(inActiveModule);
                            Logger.LogToFile("Module short code : " + strModuleShortCode + " is activated....");
                            Logger.LogToFile("=====================================================================");
                        }
                        #endregion
                    }
                    Logger.LogToFile("All mandatory module is activated...");
                }
                else
                {
                    Logger.LogToFile("No mandatory module is found...");
                }
            }
            else
            {
                Logger.LogToFile("CINNO is null for all the OU(s)....");
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            #region 3. Ddl changes for tables listed under auditable table of audit metadata ...
            /* Alter Script sync if modified in audit table*/
            strSql = "SELECT * FROM AUD2_TABLE_DDL_LOG";
            // These strings are shared by every logged table and reset at the start of each
            // sub-step, so no definition text carries over from one table or sub-step to the next.
            string strDDLStatement = string.Empty;
            string strColumnName = "";
            string columnName = "";
            string dataType = "";
            string dataLength = "";
            string precision = "";
            string scale = "";
            string nullable = "";
            DataSet dsBaseTab = GetDataSet(strSql);
            string strDDLStmt = "";
            if (dsBaseTab.Tables[0].Rows.Count > 0)
            {
                Logger.LogToFile("Going to alter audit table whose base table schema is changed....");
                foreach (DataRow dr in dsBaseTab.Tables[0].Rows)
                {
                    string strTableName = dr["OBJECT_NAME"].ToString(); // Base table name
                    string tabGlobalName = "AUD2_" + strTableName;

                    // Both lookups read row 0 and throw when the logged table has no AUD2_TABLE
                    // row, which stops the sync with that log row still in place.
                    string moduleShortcode = GetAUD2ModuleShortcode(strTableName);
                    string moduleName = GetAud2ModuleName(strTableName);
                    Logger.LogToFile("Base table Name : " + strTableName);
                    Logger.LogToFile("Audit table Name : " + tabGlobalName);
                    Logger.LogToFile("Audit Module short code  : " + moduleShortcode);
                    Logger.LogToFile("Audit module name : " + moduleName);

                    #region 1 Handling of all added columns from base table
                    strSql = "";
                    strColumnName = "";
                    strDDLStmt = "";
                    // Columns present in the base table but absent from the audit table, matched
                    // by upper-cased table name in any schema; EXCEPT compares the column names
                    // exactly.
                    strSql = "select column_name from information_schema.columns where upper(table_name) = '" + strTableName.ToUpper() + "' except " + "select column_name from information_schema.columns where upper(table_name) = '" + tabGlobalName.ToUpper() + "'";
                    DataSet dsColumn = GetDataSet(strSql);
                    if (dsColumn.Tables[0].Rows.Count > 0)
                    {
                        Logger.LogToFile("Column added in base table : " + strTableName);
                        foreach (DataRow drC in dsColumn.Tables[0].Rows)
                        {
                            Logger.LogToFile("Inside adding column.");
                            strColumnName = drC["COLUMN_NAME"].ToString();
                            columnName = strColumnName;
                            Logger.LogToFile("Column Name : " + strColumnName);
                            // Reads the base column's type, length, precision, scale and
                            // nullability; BuildAuditColumnDDL then turns them into one definition
                            // ending in a comma.
                            GetAuditColumnDataType(strTableName, strColumnName, out dataType, out dataLength, out precision, out scale, out nullable);
                            Logger.LogToFile("Creating add statement");
                            // Definitions are joined with a space, so two added columns give ' qty
                            // numeric (10,2) , code character varying (20) ,'.
                            strDDLStmt =strDDLStmt + " "+ BuildAuditColumnDDL(tabGlobalName, columnName, dataType, dataLength, precision, scale, nullable);
                            Logger.LogToFile(strDDLStmt);
                            Logger.LogToFile("add statement created.");
                        }
                        // Trim comma
                        strDDLStmt = strDDLStmt.TrimEnd(new Char[] { ',' }).Trim();

                        string strDDLStatement_Temp = "";
                        // Splits only on commas that are not followed by a closing parenthesis
                        // before any opening one, so the comma inside (10,2) stays and the example
                        // splits into 'qty numeric (10,2) ' and ' code character varying (20)'.
                        string[] commands = System.Text.RegularExpressions.Regex.Split(strDDLStmt, @",(?![^(]*\))");
                        strDDLStatement_Temp = "ALTER TABLE " + tabGlobalName;
                        // Each part gets its own ADD and the parts are comma-separated, giving
                        // ALTER TABLE AUD2_ITEM ADD qty numeric (10,2), ADD code character varying
                        // (20), so all added columns go in one statement.
                        for (int i = 0; i < commands.Length; i++)
                        {
                            strDDLStatement_Temp = strDDLStatement_Temp + " ADD " + commands[i].Trim();
                            if (i < commands.Length - 1) // Inserting a comma after each BRACKET
                            {
                                strDDLStatement_Temp += ",";
                            }
                        }
                        Logger.LogToFile(strDDLStatement_Temp);
                        RunLoggedExecuteNonQuery_Local(strDDLStatement_Temp);

                        // The trigger function is regenerated after the ALTER because its
                        // assignments list every base-table column read from information_schema,
                        // which now includes the new column.
                        if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                        {
                            Logger.LogToFile("Fetching the trigger function script.");
                            string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, moduleShortcode, moduleName);
                            Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                            string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                            Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                            Logger.LogToFile("GetTriggerCreationScriptPG");
                            string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, moduleShortcode, moduleName);
                            RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                                   + strTableName + "  CASCADE");
                            Logger.LogToFile("If same trigger exists then we drop it.");
                            Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                            string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                            Logger.LogToFile("GetTriggerScript Execution Completed.");
                        }
                        Logger.LogToFile("Fetching the view script.");
                        string viewScript = GetViewScriptForENabledModel(strTableName, moduleShortcode);
                        Logger.LogToFile("View script fetching completed.");
                        RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                        Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                        Logger.LogToFile("Create the view in PG");
                        ExecuteNonQuery(viewScript);
                        Logger.LogToFile("GetViewScript Execution Completed.");

                        Logger.LogToFile("Table : " + tabGlobalName + " is altered.");
                    }
                    else
                    {
                        Logger.LogToFile("No column is added in base table : " + strTableName);
                    }
                    #endregion


                    #region 2 Handling of all modified columns
                    strSql = "";
                    strColumnName = string.Empty;
                    // Compares name, type, scale, precision and length of each column between base
                    // and audit table, in schema main only; a column whose type or size differs
                    // appears here, while a column that was missing from the audit table has
                    // already been handled by the previous sub-step.
                    strSql = "SELECT COLUMN_NAME, DATA_TYPE, NUMERIC_SCALE AS DATA_SCALE, NUMERIC_PRECISION AS DATA_PRECISION, CHARACTER_MAXIMUM_LENGTH AS DATA_LENGTH\r\n" +
                                   "FROM information_schema.columns\r\n" +
                                   "WHERE UPPER(TABLE_NAME) = '" + strTableName.ToUpper() + "' AND lower(table_schema) = 'main'\r\n" +
                                   "EXCEPT\r\n" +
                                   "SELECT COLUMN_NAME, DATA_TYPE, NUMERIC_SCALE AS DATA_SCALE, NUMERIC_PRECISION AS DATA_PRECISION, CHARACTER_MAXIMUM_LENGTH AS DATA_LENGTH\r\n" +
                                   "FROM information_schema.columns\r\n" +
                                   "WHERE UPPER(TABLE_NAME) = '" + tabGlobalName.ToUpper() + "' AND lower(table_schema) = 'main'";// Take difference in base table and audit tables
                    Logger.LogToFile("HOUPDATE_Line1");
                    Logger.LogToFile(strSql);
                    strDDLStatement = "";
                    DataSet dsMisColumnTab = GetDataSet(strSql);
                    if (dsMisColumnTab.Tables[0].Rows.Count > 0)
                    {
                        Logger.LogToFile("Column is modified in base table : " + strTableName);
                        foreach (DataRow drC in dsMisColumnTab.Tables[0].Rows)
                        {
                            strColumnName = drC["COLUMN_NAME"].ToString();
                            columnName = strColumnName;
                            GetAuditColumnDataType(strTableName, strColumnName, out dataType, out dataLength, out precision, out scale, out nullable);
                            strDDLStatement = strDDLStatement + " " + BuildAuditColumnDDL(tabGlobalName, columnName, dataType, dataLength, precision, scale, nullable);
                            Logger.LogToFile("strDDLStatement: " + strDDLStatement);
                        }

                        // Trim comma
                        strDDLStatement = strDDLStatement.TrimEnd(new Char[] { ',' }).Trim();
                        Logger.LogToFile("trim the spaces and the last comma. strDDLStatement: " + strDDLStatement);
                        string strAlterDDLStatement = string.Empty;
                        strAlterDDLStatement = "ALTER TABLE " + tabGlobalName;
                        // Captures "name type[(size)]" pairs. From "code character varying (20)"
                        // it takes name code and type "character varying (20)", from "qty numeric
                        // (10,2)" type "numeric (10,2)", and from "id bigint" type "bigint".
                        Regex regex = new Regex(@"(\w+)\s+([^,(]+(?:\(\d+(?:,\d+)?\))?)", RegexOptions.IgnoreCase);
                        MatchCollection matches = regex.Matches(strDDLStatement);
                        Logger.LogToFile("trim the spaces and the last comma. strDDLStatement: " + strDDLStatement);
                        List<string> alterCommands = new List<string>();
                        Logger.LogToFile("matches Count: " + matches.Count);
                        // Each name and type pair becomes an ALTER COLUMN ... TYPE clause, so the
                        // example yields ALTER TABLE AUD2_ITEM ALTER COLUMN qty TYPE numeric
                        // (10,2), ALTER COLUMN code TYPE character varying (20).
                        foreach (Match match in matches)
                        {
                            string columnName_t = match.Groups[1].Value.Trim();
                            string dataType_t = match.Groups[2].Value.Trim();
                            alterCommands.Add($" ALTER COLUMN {columnName_t} TYPE {dataType_t}");
                            Logger.LogToFile($"strDDLStatement part:  ALTER COLUMN {columnName_t} TYPE {dataType_t}");
                        }
                        Logger.LogToFile("alterCommands Count: " + alterCommands.Count);
                        strAlterDDLStatement += string.Join(", ", alterCommands);
                        Logger.LogToFile("Join all commands with a comma and space. strAlterDDLStatement: " + strAlterDDLStatement);

                        Logger.LogToFile("Fetching the view script for droping associated DB view: " + strTableName);
                        // The audit view is dropped before the ALTER because PostgreSQL refuses to
                        // change the type of a column that a view depends on; the view is created
                        // again right after the ALTER from the same script.
                        string viewScript = GetViewScriptForENabledModel(strTableName, moduleShortcode);
                        Logger.LogToFile("View script fetching completed.");
                        RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                        Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                        Logger.LogToFile("Running SQL: " + strAlterDDLStatement);
                        RunLoggedExecuteNonQuery_Local(strAlterDDLStatement);

                        Logger.LogToFile("Create the view in PG. SQL: " + viewScript);
                        ExecuteNonQuery(viewScript);
                        Logger.LogToFile("GetViewScript Execution Completed in PG.");

                        // The trigger function and trigger are rebuilt after the type change,
                        // followed by one more drop and creation of the view from a freshly read
                        // script.
                        if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                        {
                            Logger.LogToFile("Fetching the trigger function script.");
                            string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, moduleShortcode, moduleName);
                            Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                            string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                            Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                            Logger.LogToFile("GetTriggerCreationScriptPG");
                            string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, moduleShortcode, moduleName);
                            RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                                   + strTableName + "  CASCADE");
                            Logger.LogToFile("If same trigger exists then we drop it.");
                            Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                            string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                            Logger.LogToFile("GetTriggerScript Execution Completed.");
                        }

                        // Re create View
                        Logger.LogToFile("Fetching the view script.");
                        viewScript = GetViewScriptForENabledModel(strTableName, moduleShortcode);
                        Logger.LogToFile("View script fetching completed.");
                        RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                        Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                        Logger.LogToFile("Create the view in PG");
                        ExecuteNonQuery(viewScript);
                        Logger.LogToFile("GetViewScript Execution Completed.");
                    }
                    else
                    {
                        Logger.LogToFile("No Column is modified in base table : " + strTableName);
                    }
                    #endregion

                    // Drop Column Removed from metadata (This is optional step, Even if we dont execute this, removed column will still be autoamtically hendled by base table syncing)
                    #region 3 Delete column from Audit metadata selected table, if removed from metadata
                    strSql = "";
                    strColumnName = "";
                    // Excluded columns still recorded as active for the table but no longer listed
                    // in AUD2_TAB_COL; the table name is upper-cased and matched across all
                    // modules.
                    strSql = "SELECT EXCLUDE_UPDATE_OF_COLUMN FROM AUD2_ACTIVE_TAB_COL where UPPER(TABLE_NAME) = '" + strTableName.ToUpper() + "' EXCEPT " +
                             "SELECT EXCLUDE_UPDATE_OF_COLUMN from AUD2_TAB_COL WHERE UPPER(TABLE_NAME) = '" + strTableName.ToUpper() + "'";
                    strDDLStatement = "";
                    DataSet dsDropCol = GetDataSet(strSql);
                    if (dsDropCol.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drC in dsDropCol.Tables[0].Rows)
                        {
                            columnName = drC["EXCLUDE_UPDATE_OF_COLUMN"].ToString();
                            // Reads the column's attributes from the base table, which throws when
                            // that column no longer exists there.
                            GetAuditColumnDataType(strTableName, columnName, out dataType, out dataLength, out precision, out scale, out nullable);
                            strDDLStatement = strDDLStatement + " " + BuildAuditColumnDDL(tabGlobalName, columnName, dataType, dataLength, precision, scale, nullable);

                            // Only this table's excluded column of that name is deleted.
                            string strDeleteColumn = "DELETE FROM AUD2_ACTIVE_TAB_COL WHERE UPPER(EXCLUDE_UPDATE_OF_COLUMN) = '" + columnName.ToUpper() + "' AND UPPER(TABLE_NAME) = UPPER(@tableName)";
                            // The table name travels as a command parameter while the column name
                            // is spliced into the text; going through the DbCommand overload means
                            // the parameter values are logged if the DELETE fails.
                            DbCommand deleteColumnCommand = POSDB.GetSqlStringCommand(strDeleteColumn);
                            POSDB.AddInParameter(deleteColumnCommand, "tableName", DbType.String, strTableName);
                            RunLoggedExecuteNonQuery_Local(deleteColumnCommand);
                        }

                        // The trigger is rebuilt because its UPDATE OF list comes from
                        // AUD2_TAB_COL, which no longer excludes the column, so updates to that
                        // column fire the trigger again.
                        if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                        {
                            Logger.LogToFile("Fetching the trigger function script.");
                            string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, moduleShortcode, moduleName);
                            Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                            string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                            Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                            Logger.LogToFile("GetTriggerCreationScriptPG");
                            string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, moduleShortcode, moduleName);
                            RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                                   + strTableName + "  CASCADE");
                            Logger.LogToFile("If same trigger exists then we drop it.");
                            Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                            string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                            Logger.LogToFile("GetTriggerScript Execution Completed.");
                        }
                        Logger.LogToFile("Fetching the view script.");
                        string viewScript = GetViewScriptForENabledModel(strTableName, moduleShortcode);
                        Logger.LogToFile("View script fetching completed.");
                        RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                        Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                        Logger.LogToFile("Create the view in PG");
                        ExecuteNonQuery(viewScript);
                        Logger.LogToFile("GetViewScript Execution Completed.");
                    }
                    #endregion

                    #region 4 Delete Sync record from metadata - common for all
                    // Deleting the log row last means a table whose sub-steps threw keeps its row
                    // and is processed again on the next run; success removes every log row for
                    // that table name.
                    string strAudMetaSync = "DELETE FROM AUD2_TABLE_DDL_LOG WHERE UPPER(OBJECT_NAME) = '" + strTableName.ToUpper() + "'";
                    RunLoggedExecuteNonQuery_Local(strAudMetaSync);
                    #endregion
                }
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            #region 4. Check for any new entries in metadata(aud_table) there is no record in star metadata
            string compareStrSql = string.Empty;
            // Tables of active modules that AUD2_TABLE lists but AUD2_ACTIVE_TABLE holds under no
            // module; this catches tables added to metadata after their module was already active.
            compareStrSql = "SELECT TABLE_NAME FROM AUD2_TABLE where MODULE_SHORTCODE IN(SELECT SHORTCODE FROM AUD2_ACTIVE_MODULE) EXCEPT SELECT TABLE_NAME FROM AUD2_ACTIVE_TABLE";
            DataSet dsNewTable = GetDataSet(compareStrSql);
            if (dsNewTable.Tables[0].Rows.Count > 0)
            {
                Logger.LogToFile("Number of new tables introduced in audit metadata (AUD2_TABLE) : " + dsNewTable.Tables[0].Rows.Count.ToString());
                foreach (DataRow dr in dsNewTable.Tables[0].Rows)
                {
                    string strTableName = dr["TABLE_NAME"].ToString(); // Base table name
                    string tabGlobalName = "AUD2_" + strTableName;

                    // The shortcode lookup reads the first row returned, so for a table listed
                    // under several modules that first row decides the module.
                    string moduleShortcode = GetAUD2ModuleShortcode(strTableName);
                    string moduleName = GetAud2ModuleName(strTableName);
                    Logger.LogToFile("Base table Name : " + strTableName);
                    Logger.LogToFile("Audit table Name : " + tabGlobalName);
                    Logger.LogToFile("Module Short code : " + moduleShortcode);
                    Logger.LogToFile("Module Name : " + moduleName);

                    strSql = "SELECT * FROM information_schema.tables WHERE TABLE_TYPE = 'BASE TABLE' AND UPPER(TABLE_NAME) =  '" + tabGlobalName.ToUpper() + "'";
                    if (GetDataSet(strSql).Tables[0].Rows.Count == 0)
                    {
                        Logger.LogToFile("Creating audit table as : " + tabGlobalName);
                        // WHERE 1=2 matches no rows, so only the column layout of aud2_dual plus
                        // the base table is copied and the audit table starts empty.
                        strSql = "create table " + tabGlobalName + " as select a.*, b.* from aud2_dual a,  " + strTableName + " b WHERE 1=2";
                        RunLoggedExecuteNonQuery_Local(strSql);

                        List<string> indexCommandList = new List<string>();

                        string tableShortName = string.Empty;
                        strSql = string.Format("SELECT TABLE_SHORT_NAME FROM AUD2_TABLE WHERE UPPER(MODULE_SHORTCODE) = '{0}' AND UPPER(TABLE_NAME) = '{1}'",
                                                moduleShortcode.ToUpper(), strTableName.ToUpper());
                        DataSet dsT = GetDataSet(strSql);
                        if (dsT != null && dsT.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drT in dsT.Tables[0].Rows)
                            {
                                tableShortName = drT["TABLE_SHORT_NAME"]?.ToString();
                                Logger.LogToFile("Table Short name : " + tableShortName);
                            }
                        }

                        indexCommandList = GetIndexScript(strTableName, tabGlobalName, tableShortName);
                        foreach (string str in indexCommandList)
                        {
                            RunLoggedExecuteNonQuery_Local(str);
                        }
                    }
                    else
                    {
                        Logger.LogToFile(tabGlobalName + " is already created...");
                    }

                    if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                    {
                        Logger.LogToFile("Fetching the trigger function script.");
                        string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, moduleShortcode, moduleName);
                        Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                        string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                        RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                        Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                        Logger.LogToFile("GetTriggerCreationScriptPG");
                        string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, moduleShortcode, moduleName);
                        RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                               + strTableName + "  CASCADE");
                        Logger.LogToFile("If same trigger exists then we drop it.");
                        Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                        string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                        RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                        Logger.LogToFile("GetTriggerScript Execution Completed.");
                    }

                    Logger.LogToFile("Fetching the view script.");
                    string viewScript = GetViewScriptForENabledModel(strTableName, moduleShortcode);
                    Logger.LogToFile("View script fetching completed.");
                    RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                    Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                    Logger.LogToFile("Create the view in PG");
                    ExecuteNonQuery(viewScript);
                    Logger.LogToFile("GetViewScript Execution Completed.");

                    Logger.LogToFile("Inserting into AUD2_ACTIVE_TABLE...");
                    // The table is recorded only after its trigger and view exist, so a failure
                    // above leaves it in the pending set for the next run.
                    strSql = string.Format("INSERT INTO AUD2_ACTIVE_TABLE (MODULE_SHORTCODE, TABLE_NAME) VALUES ('{0}', '{1}')", moduleShortcode, strTableName);
                    RunLoggedExecuteNonQuery_Local(strSql);

                    Logger.LogToFile("Fetching columns details for table: " + strTableName);
                    Logger.LogToFile("Inserting into AUD2_ACTIVE_TAB_COL....");
                    // Excluded-column rows are taken for the exact table name from any module and
                    // inserted with their own module code.
                    strSql = string.Format("SELECT MODULE_SHORTCODE,TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN FROM AUD2_TAB_COL WHERE TABLE_NAME = '{0}'", strTableName);
                    DataSet dsColTab = GetDataSet(strSql);
                    foreach (DataRow dr2 in dsColTab.Tables[0].Rows)
                    {
                        string modShortcode = dr2["MODULE_SHORTCODE"].ToString();
                        string tableName = dr2["TABLE_NAME"].ToString();
                        string strColName = dr2["EXCLUDE_UPDATE_OF_COLUMN"].ToString();
                        string strSqlInActiveTabCol = string.Format("Insert into AUD2_ACTIVE_TAB_COL (MODULE_SHORTCODE, TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN) Values ('{0}', '{1}', '{2}')",modShortcode, tableName, strColName);
                        RunLoggedExecuteNonQuery_Local(strSqlInActiveTabCol);
                    }

                    Logger.LogToFile("Table : " + tabGlobalName + " is added successfully.");
                }
                Logger.LogToFile("Operation done if new table added in metadata....");
            }
            else
            {
                Logger.LogToFile("No table is added into metadata...");
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            #region 5. Check the new column to be added in star metadata because of new entries in aud_tab_cols
            // Excluded-column rows of active modules that are not yet active; a table whose only
            // change is a new exclusion is handled here.
            compareStrSql = "SELECT MODULE_SHORTCODE, TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN FROM AUD2_TAB_COL WHERE MODULE_SHORTCODE IN (SELECT SHORTCODE FROM AUD2_ACTIVE_MODULE) " +
                       "EXCEPT SELECT MODULE_SHORTCODE, TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN FROM AUD2_ACTIVE_TAB_COL";
            DataSet dsNewColumn = GetDataSet(compareStrSql);
            if (dsNewColumn.Tables[0].Rows.Count > 0)
            {
                Logger.LogToFile("New column is added into metadata...");
                foreach (DataRow dr in dsNewColumn.Tables[0].Rows)
                {
                    string strTableName = dr["TABLE_NAME"].ToString();
                    string moduleShortcode = dr["MODULE_SHORTCODE"].ToString();
                    string mColumnName = dr["EXCLUDE_UPDATE_OF_COLUMN"].ToString();
                    string moduleName = GetAud2ModuleName(strTableName);

                    // Reinit the trigger to include the new column
                    if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                    {
                        Logger.LogToFile("Fetching the trigger function script.");
                        string triggerFunctionScript = GetTriggerFunctionScript_PG(strTableName, moduleShortcode, moduleName);
                        Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                        string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                        RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                        Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                        Logger.LogToFile("GetTriggerCreationScriptPG");
                        string triggerCreationScript = GetTriggerCreationScriptPG(strTableName, moduleShortcode, moduleName);
                        RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + strTableName + "_AUD2" + "  ON "
                                               + strTableName + "  CASCADE");
                        Logger.LogToFile("If same trigger exists then we drop it.");
                        Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                        string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                        RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                        Logger.LogToFile("GetTriggerScript Execution Completed.");

                    }
                    Logger.LogToFile("Fetching the view script.");
                    string viewScript = GetViewScriptForENabledModel(strTableName, moduleShortcode);
                    Logger.LogToFile("View script fetching completed.");
                    RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName);
                    Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + strTableName + " executed");
                    Logger.LogToFile("Create the view in PG");
                    ExecuteNonQuery(viewScript);
                    Logger.LogToFile("GetViewScript Execution Completed.");

                    // Insert all aud_tab_col additions to the metadata
                    strSql = string.Format("Insert into AUD2_ACTIVE_TAB_COL (MODULE_SHORTCODE, TABLE_NAME, EXCLUDE_UPDATE_OF_COLUMN) Values ('{0}', '{1}', '{2}')",moduleShortcode, strTableName, mColumnName);
                    RunLoggedExecuteNonQuery_Local(strSql);
                }
                Logger.LogToFile("Inserted into AUD2_ACTIVE_TAB_COL...");
            }
            else
            {
                Logger.LogToFile("No new column is added into metadata....");
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            #region 6. Remove Table(s) from audit, if Table Removed from metadata
            // Active tables of active modules with no matching module and table pair in
            // AUD2_TABLE; a table moved to another module appears here under its old module.
            compareStrSql = "SELECT MODULE_SHORTCODE, TABLE_NAME FROM  AUD2_ACTIVE_TABLE WHERE MODULE_SHORTCODE IN (SELECT SHORTCODE FROM AUD2_ACTIVE_MODULE) EXCEPT SELECT MODULE_SHORTCODE, TABLE_NAME FROM AUD2_TABLE";
            DataSet dsRemoveTable = GetDataSet(compareStrSql);
            if (dsRemoveTable.Tables[0].Rows.Count > 0)
            {
                Logger.LogToFile("Auditable table is removed from metadata....");
                Logger.LogToFile("Number of removed auditable table count(s) from metadata is : " + dsRemoveTable.Tables[0].Rows.Count);
                foreach (DataRow dr in dsRemoveTable.Tables[0].Rows)
                {
                    string mShortcode = dr["MODULE_SHORTCODE"].ToString();
                    string tableName = dr["TABLE_NAME"].ToString();

                    string tabGlobalName = "AUD2_" + tableName;
                    string tabGTT = tabGlobalName + "_GTT";

                    Logger.LogToFile("Module Shortcode: " + mShortcode);
                    Logger.LogToFile("Base table name: " + tableName);
                    Logger.LogToFile("Audit table name: " + tabGlobalName);
                    Logger.LogToFile("Global table name: " + tabGTT);

                    Logger.LogToFile("Deleting entries from AUD2_ACTIVE_TABLE for table :" + tableName);
                    // Both metadata deletes match TABLE_NAME exactly and the module code
                    // upper-cased.
                    string strSqlActTab = "Delete from AUD2_ACTIVE_TABLE WHERE TABLE_NAME = '" + tableName + "' AND UPPER(MODULE_SHORTCODE) = '" + mShortcode.ToUpper() + "'";
                    RunLoggedExecuteNonQuery_Local(strSqlActTab);
                    Logger.LogToFile("Deleting entries from AUD2_ACTIVE_TAB_COL for table :" + tableName);
                    string strSqlActTabCol = "Delete from AUD2_ACTIVE_TAB_COL WHERE TABLE_NAME = '" + tableName + "' AND UPPER(MODULE_SHORTCODE) = '" + mShortcode.ToUpper() + "'";
                    RunLoggedExecuteNonQuery_Local(strSqlActTabCol);

                    // Drop Trigger - Audit trigger is removed from base tables
                    Logger.LogToFile("Dropping audit trigger for base table.");
                    // Drops the trigger and the function t_<table>_aud2$<table>() that the
                    // templates create; the AUD2_ audit table, its rows and its V_AUD2_ view are
                    // left untouched.
                    strSql = "DROP TRIGGER  IF EXISTS  t_" + tableName + "_aud2  ON " + tableName + "  CASCADE";
                    Logger.LogToFile("Executing the Sql : " + strSql);
                    RunLoggedExecuteNonQuery_Local(strSql);

                    // Drop Trigger Function
                    strSql = "DROP FUNCTION IF EXISTS t_" + tableName + "_aud2" + "$" + tableName + "()";
                    RunLoggedExecuteNonQuery_Local(strSql);
                }
                Logger.LogToFile("Remove all the tables from audit tables which are removed from metadata....");
            }
            else
            {
                Logger.LogToFile("No removable table is found in metadata....");
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            #region 7. Remove Column from audit tables, if columns Removed from metadata
            // The module filter applies only to the second SELECT, so every AUD2_ACTIVE_TAB_COL
            // row, whatever its module, is kept unless an identical row exists for an active
            // module.
            compareStrSql = "SELECT MODULE_SHORTCODE,TABLE_NAME,EXCLUDE_UPDATE_OF_COLUMN FROM AUD2_ACTIVE_TAB_COL EXCEPT SELECT MODULE_SHORTCODE,TABLE_NAME,EXCLUDE_UPDATE_OF_COLUMN FROM AUD2_TAB_COL " +
                            "WHERE MODULE_SHORTCODE IN (SELECT SHORTCODE FROM AUD2_ACTIVE_MODULE)";
            DataSet dsRemoveColumn = GetDataSet(compareStrSql);
            if (dsRemoveColumn.Tables[0].Rows.Count > 0)
            {
                Logger.LogToFile("Auditable colums removed from metadata....");
                foreach (DataRow dr in dsRemoveColumn.Tables[0].Rows)
                {
                    columnName = dr["EXCLUDE_UPDATE_OF_COLUMN"].ToString();
                    string tableName = dr["TABLE_NAME"].ToString();
                    string moduleShortcode = dr["MODULE_SHORTCODE"].ToString();

                    // The table must still be in AUD2_TABLE here, since the module-name lookup
                    // throws when it finds no row.
                    string moduleName = GetAud2ModuleName(tableName);
                    Logger.LogToFile("Module Shortcode: " + moduleShortcode);
                    Logger.LogToFile("Module Name: " + moduleName);
                    Logger.LogToFile("Table Name: " + tableName);
                    Logger.LogToFile("Deleting column : " + columnName);
                    // Only this table's excluded column of that name is deleted, as in DDL sub-step 3.
                    string strRemoveColMetaSync = "DELETE FROM AUD2_ACTIVE_TAB_COL WHERE EXCLUDE_UPDATE_OF_COLUMN = '" + columnName + "' AND TABLE_NAME = @tableName";
                    DbCommand removeColumnCommand = POSDB.GetSqlStringCommand(strRemoveColMetaSync);
                    POSDB.AddInParameter(removeColumnCommand, "tableName", DbType.String, tableName);
                    RunLoggedExecuteNonQuery_Local(removeColumnCommand);

                    // Rebuilding puts the column back into the trigger's UPDATE OF list now that
                    // AUD2_TAB_COL no longer excludes it, and the view is recreated after it.
                    if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                    {
                        Logger.LogToFile("Fetching the trigger function script.");
                        string triggerFunctionScript = GetTriggerFunctionScript_PG(tableName, moduleShortcode, moduleName);
                        Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                        string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                        RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                        Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                        Logger.LogToFile("GetTriggerCreationScriptPG");
                        string triggerCreationScript = GetTriggerCreationScriptPG(tableName, moduleShortcode, moduleName);
                        RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + tableName + "_AUD2" + "  ON "
                                               + tableName + "  CASCADE");
                        Logger.LogToFile("If same trigger exists then we drop it.");
                        Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                        string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                        RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                        Logger.LogToFile("GetTriggerScript Execution Completed.");
                    }

                    Logger.LogToFile("Fetching the view script.");
                    string viewScript = GetViewScriptForENabledModel(tableName, moduleShortcode);
                    Logger.LogToFile("View script fetching completed.");
                    RunLoggedExecuteNonQuery_Local("DROP VIEW  IF EXISTS  V_AUD2_" + tableName);
                    Logger.LogToFile("DROP VIEW  IF EXISTS  V_AUD2_" + tableName + " executed");
                    Logger.LogToFile("Create the view in PG");
                    ExecuteNonQuery(viewScript);
                    Logger.LogToFile("GetViewScript Execution Completed.");
                }
                Logger.LogToFile("Remove all the columns from audit tables which are removed from metadata...");
            }
            else
            {
                Logger.LogToFile("No Removable column found in metadata...");
            }
            #endregion
            Logger.LogToFile("*****************************************************************");

            // Check and recreate all missing triggers in child tables in target DB
            Logger.LogToFile("Going to find all missing triggers and re-create this if invalid...");
            // Final check over every active table: the trigger is recreated when pg_trigger has no
            // row of that name in schema main, or when its tgenabled flag is anything other than
            // O, PostgreSQL's code for a trigger firing in the normal origin and local modes; D,
            // for a disabled trigger, leads to recreation.
            string strActiveTable = "Select TABLE_NAME,MODULE_SHORTCODE from AUD2_ACTIVE_TABLE";
            DataSet dsTableItems = GetDataSet(strActiveTable);
            if (dsTableItems != null && dsTableItems.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsTableItems.Tables[0].Rows)
                {
                    string tableName = dr["TABLE_NAME"].ToString();
                    string triggerName = "T_" + tableName + "_AUD2";
                    string moduleShortcode = GetAUD2ModuleShortcode(tableName);
                    string auditModuleName = GetAud2ModuleName(tableName);
                    // tgname holds the lower-case form of the unquoted names created here, so both
                    // sides are upper-cased: T_ITEM_AUD2 matches t_item_aud2.
                    strSql = string.Format("SELECT tgname,tgenabled FROM pg_trigger JOIN pg_class ON pg_trigger.tgrelid = pg_class.oid " +
                                                 "JOIN pg_namespace ON pg_class.relnamespace = pg_namespace.oid " +
                                                 "WHERE upper(tgname) = '{0}' AND nspname = 'main'", triggerName.ToUpper());

                    DataSet existingTriggersTable = GetDataSet(strSql);
                    string tgenable = null;
                    if (existingTriggersTable != null && existingTriggersTable.Tables[0].Rows.Count > 0)
                    {
                        // tgenabled is a single character; trimming and upper-casing keep padding
                        // or case from affecting the comparison below.
                        tgenable = existingTriggersTable.Tables[0].Rows[0]["tgenabled"].ToString().Trim().ToUpper();
                    }
                    if (existingTriggersTable.Tables[0].Rows.Count == 0 || (!string.IsNullOrWhiteSpace(tgenable) && tgenable.ToUpper() != "O"))
                    {
                        // AUDCONFIG tables never get a trigger, so for them this check does
                        // nothing even when the trigger is missing; no view work happens in this
                        // final step.
                        if (moduleShortcode?.ToUpper() != "AUDCONFIG")
                        {
                            Logger.LogToFile("Fetching the trigger function script.");
                            string triggerFunctionScript = GetTriggerFunctionScript_PG(tableName, moduleShortcode, auditModuleName);
                            Logger.LogToFile("Executing the GetTriggerFunctionScript_PG.");
                            string sqlTriggerFunctionScript = Utility.SanitizePostgresQuery(triggerFunctionScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerFunctionScript);
                            Logger.LogToFile("GetTriggerFunctionScript_PG Execution Completed.");

                            Logger.LogToFile("GetTriggerCreationScriptPG");
                            string triggerCreationScript = GetTriggerCreationScriptPG(tableName, moduleShortcode, auditModuleName);
                            RunLoggedExecuteNonQuery_Local("DROP TRIGGER  IF EXISTS  T_" + tableName + "_AUD2" + "  ON "
                                                   + tableName + "  CASCADE");
                            Logger.LogToFile("If same trigger exists then we drop it.");
                            Logger.LogToFile("Executing the GetTriggerCreationScriptPG.");
                            string sqlTriggerCreationScript = Utility.SanitizePostgresQuery(triggerCreationScript);
                            RunLoggedExecuteNonQuery_Local(sqlTriggerCreationScript);
                            Logger.LogToFile("GetTriggerScript Execution Completed.");
                        }
                    }
                    else
                    {
                        Logger.LogToFile(string.Format("Trigger : {0} is already enabled in the base table : {1}", triggerName, tableName));
                    }
                }
                Logger.LogToFile("All missing/invalid triggers are re-created...");
            }
            Logger.LogToFile("Audit related sync is done....");
        }

        /// <summary>
        /// Rebuilds every view listed in GINVIEW.REPORT_CUSTOM_VIEWS from its stored script, only
        /// when AppContext.DatabaseType is POSTGRESQL, skipping rows with a blank name or script.
        /// Errors are logged and swallowed; because the try wraps the whole loop, the first failing
        /// view stops the views after it from being rebuilt, while those before it stay rebuilt.
        /// </summary>
        public void SyncReportCustomViewsWithBaseTables()
        {
            string strSql = "";
            string dropViewScript = "";
            string strViewName = "";
            string viewScript = string.Empty;
            try
            {
                if (AppContext.DatabaseType == DBType.POSTGRESQL)
                {
                    strSql = "SELECT viewname,viewscript FROM GINVIEW.REPORT_CUSTOM_VIEWS;";
                    Logger.LogToFile("Fetching records from REPORT_CUSTOM_VIEWS.");
                    DataSet dsReport_Custom_Views = GetDataSet(strSql);
                    Logger.LogToFile("Fetched records from REPORT_CUSTOM_VIEWS.");
                    if (dsReport_Custom_Views.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in dsReport_Custom_Views.Tables[0].Rows)
                        {
                            strViewName = dr["viewname"].ToString();
                            viewScript = dr["viewscript"].ToString();
                            if (!String.IsNullOrWhiteSpace(strViewName) && !String.IsNullOrWhiteSpace(viewScript))
                            {
                                // Dropping first lets the stored script create the view again even
                                // when its columns changed; the script itself is run exactly as
                                // stored.
                                dropViewScript = "DROP VIEW IF EXISTS GINVIEW." + strViewName + ";";
                                Logger.LogToFile("DROP VIEW  IF EXISTS  GINVIEW." + strViewName + " executing");
                                RunLoggedExecuteNonQuery_Local(dropViewScript);
                                Logger.LogToFile("DROP VIEW  IF EXISTS  GINVIEW." + strViewName + " executed");
                                Logger.LogToFile("Create the view in PG");
                                ExecuteNonQuery(viewScript);
                                Logger.LogToFile("View Script Execution Completed.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogToFile("Exception in SyncReportCustomViewsWithBaseTables: " + ex.Message);
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Gets the audit view script of the given base table from the audit metadata
        /// </summary>
        /// <param name="base_table"></param>
        /// <param name="audit_module_shortcode"></param>
        /// <returns></returns>
        private string GetViewScriptForENabledModel(string base_table, string audit_module_shortcode)
        {
            // Returns the AUDIT_VIEW_SCRIPT of the last matching AUD2_TABLE row, or an empty
            // string when none exists; the table name is upper-cased, so the lookup ignores case.
            string sqlSetUpAudit = string.Format("SELECT AUDIT_VIEW_SCRIPT FROM AUD2_TABLE WHERE UPPER(TABLE_NAME) = '{0}'", base_table.ToUpper());
            DataSet dsViewScript = GetDataSet(sqlSetUpAudit);
            string viewScript = "";
            foreach (DataRow dr in dsViewScript.Tables[0].Rows)
            {
                viewScript = dr["AUDIT_VIEW_SCRIPT"].ToString();
            }
            return viewScript;
        }

        /// <summary>
        /// Generates the audit trigger creation script for the given base table
        /// </summary>
        /// <param name="base_table_name">Name of the base (operational table) for which this generator compiles trigger script.</param>
        /// <param name="audit_module_shortcode"></param>
        /// <param name="audit_module_name"></param>
        /// <returns>Generated script</returns>
        private string GetTriggerCreationScriptPG(string base_table_name, string audit_module_shortcode, string audit_module_name)
        {

            // Builds CREATE TRIGGER text that fires for each row after insert, delete or update of
            // the non-excluded columns, those being the base table's columns in schema main minus
            // the lower-cased excluded columns from AUD2_TAB_COL.
            string db = "main";
            string strUpdateCol = "";
            string triggerSourceCode = "";
            // Lower-casing makes the trigger and function names match what PostgreSQL stores for
            // unquoted identifiers.
            base_table_name = base_table_name.ToLower();

            // The function named in EXECUTE PROCEDURE, t_<table>_aud2$<table>, is the same name
            // the removal step drops, so trigger and function stay paired.
            triggerSourceCode = "CREATE TRIGGER t_<v_table_name>_aud2\r\n" +
                                        "                            AFTER INSERT OR DELETE OR UPDATE  <update_of_columns>\r\n" +
                                        "                            ON <v_table_name>\r\n" +
                                        "                            FOR EACH ROW\r\n" +
                                        "                            EXECUTE PROCEDURE t_<v_table_name>_aud2$<v_table_name>();";
            strUpdateCol = "";
            string strSql = "";
            strSql = "SELECT COLUMN_NAME \r\n" +
                          "                              FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                          "                              WHERE UPPER(TABLE_NAME) = '" + base_table_name.ToUpper() + "' AND UPPER(table_schema) = '" + db.ToUpper() + "' " +
                          "                              EXCEPT\r\n" +
                          "                              (SELECT LOWER(EXCLUDE_UPDATE_OF_COLUMN)\r\n" +
                          "                               FROM AUD2_TAB_COL\r\n" +
                          "                               WHERE UPPER(TABLE_NAME) =  '" + base_table_name.ToUpper() + "')";
            DataSet dsCol = GetDataSet(strSql);
            // With columns ID, CODE and QTY and CODE excluded, the loop builds 'OF   ID,' and then
            // a 36-space indent with 'QTY,', each line ending in a newline.
            foreach (DataRow dr in dsCol.Tables[0].Rows)
            {
                if (string.IsNullOrEmpty(strUpdateCol))
                {
                    strUpdateCol = strUpdateCol + "OF   " + dr["COLUMN_NAME"].ToString().ToUpper() + ",\n";
                }
                else
                {
                    strUpdateCol = strUpdateCol + new string(' ', 36) + dr["COLUMN_NAME"].ToString().ToUpper() + ",\n";
                }
            }
            // The trims remove the last newline and then the last comma, and the regex turns each
            // run of two or more spaces into a tab, giving OF, tab, ID, comma, newline, tab, QTY.
            // When every column is excluded the list is empty and the UPDATE event fires for any
            // column.
            strUpdateCol = strUpdateCol.TrimEnd(new Char[] { '\n' });
            strUpdateCol = strUpdateCol.TrimEnd(new Char[] { ',' });
            strUpdateCol = System.Text.RegularExpressions.Regex.Replace(strUpdateCol, @" {2,}", "\t");
            triggerSourceCode = triggerSourceCode.Replace("<v_table_name>", base_table_name);
            triggerSourceCode = triggerSourceCode.Replace("<update_of_columns>", strUpdateCol);

            return triggerSourceCode;
        }

        /// <summary>
        /// Character substitution: each input character found in encryptIndex is replaced by the
        /// character at the same position in encryptIndexShifted, and characters absent from
        /// encryptIndex are dropped, so the output can be shorter than the input. A null input
        /// throws when .Length is read.
        /// </summary>
        public string Encrypt(string stringToEncrypt)
        {
            int counter = 0;
            int stringLength = 0;
            int charIndex = -1;
            string Acharacter = "";
            string encryptedString = "";
            string encryptIndex = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqr(stuvwxyz1234567890`~!@#$%^&*_+|-)=\\{}[]:\"\";<>?,./";
            string encryptIndexShifted = "zxcvbn?><m}{poiuqwerty\":lkjhasdfg~!@#$%^&|+_*)ASDFGH;LKJ\\=-09876`1234(5QWERTYU][POI/.,MNBZXCV";

            stringLength = stringToEncrypt.Length;

            for (counter = 0; counter < stringLength; counter++)
            {
                Acharacter = stringToEncrypt.Substring(counter, 1);

                charIndex = encryptIndex.IndexOf(Acharacter);
                if (charIndex >= 0)
                {
                    encryptedString = encryptedString + encryptIndexShifted.Substring(charIndex, 1);
                }
            }

            return encryptedString;
        }

        /// <summary>
        /// Reverse of Encrypt: each character is looked up in encryptIndexShifted and replaced by
        /// the encryptIndex character at that position, with unknown characters dropped.
        /// GetDecryptedLicenseDetails uses it on the stored license data.
        /// </summary>
        public static string Decrypt(string stringToDecrypt)
        {
            int counter = 0;
            int stringLength = 0;
            int charIndex = -1;
            string Acharacter = "";
            string decryptedString = "";
            string encryptIndex = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqr(stuvwxyz1234567890`~!@#$%^&*_+|-)=\\{}[]:\"\";<>?,./";
            string encryptIndexShifted = "zxcvbn?><m}{poiuqwerty\":lkjhasdfg~!@#$%^&|+_*)ASDFGH;LKJ\\=-09876`1234(5QWERTYU][POI/.,MNBZXCV";

            stringLength = stringToDecrypt.Length;

            for (counter = 0; counter < stringLength; counter++)
            {
                Acharacter = stringToDecrypt.Substring(counter, 1);
                charIndex = encryptIndexShifted.IndexOf(Acharacter);
                if (charIndex >= 0)
                {
                    decryptedString = decryptedString + encryptIndex.Substring(charIndex, 1);
                }
            }

            return (decryptedString);
        }

        /// <summary>
        /// Automatically generate trigger function source code using metadata. This function executes before creating trigger at invocation of audit setup method.
        /// </summary>
        /// <param name="base_table_name">Name of the base (operational table) for which this generator compiles trigger script.</param>
        /// <param name="audit_module_shortcode"></param>
        /// <param name="audit_module_name"></param>
        /// <returns>Actual generated script.</returns>
        private string GetTriggerFunctionScript_PG(string base_table_name, string audit_module_shortcode, string audit_module_name)
        {
            // Fills a resource trigger-function template with assignment and column-list fragments
            // built from the base table's columns in schema main, its excluded columns in
            // AUD2_TAB_COL, and the UNIQUE_INDEX_COLUMNS, HEADER_KEY and TRIGGER_TEMPLATE values
            // stored for it in AUD2_TABLE.
            string db = "main";

            string insUpdString = "";
            string updString = "";
            string delString = "";
            string unqCheckCond = "";
            string unqCheckCondOld = "";
            string insUpdString1 = "";
            string updString1 = "";
            string updateCol = "";
            string delCol = "";
            string delStr = "";
            string headerKdy = "";
            string oldHeaderKdy = "";
            string newHeaderKey = "";
            string triggerSourceCode_1 = "";

            string triggerSourceCode = "CREATE TRIGGER t_<v_table_name>_aud2\r\n" +
                                        "                            AFTER INSERT OR DELETE OR UPDATE  <update_of_columns>\r\n" +
                                        "                            ON <v_table_name>\r\n" +
                                        "                            FOR EACH ROW\r\n" +
                                        "                            EXECUTE PROCEDURE T_<v_table_name>_AUD2$<v_table_name>();";

            insUpdString = "";
            updString = "";
            delString = "";
            insUpdString1 = "";
            updateCol = "";
            delCol = "";
            delStr = "";
            headerKdy = "";

            string sqlText = "";

            // Every column of the base table in schema main, ordered by DTD_IDENTIFIER cast to
            // numeric so that 10 sorts after 9 rather than after 1 as text would.
            sqlText = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE UPPER(TABLE_NAME) = '" + base_table_name.ToUpper() + "' AND lower(table_schema) = '" + db + "' ORDER BY DTD_IDENTIFIER::NUMERIC ";

            DataSet colDetails = GetDataSet(sqlText);

            string strSql = "";
            strSql = "SELECT COLUMN_NAME \r\n" +
                          "                              FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                          "                              WHERE UPPER(TABLE_NAME) = '" + base_table_name.ToUpper() + "' AND UPPER(table_schema) = '" + db.ToUpper() + "' " +
                          "                              EXCEPT\r\n" +
                          "                              (SELECT LOWER(EXCLUDE_UPDATE_OF_COLUMN)\r\n" +
                          "                               FROM AUD2_TAB_COL\r\n" +
                          "                               WHERE UPPER(TABLE_NAME) =  '" + base_table_name.ToUpper() + "')";
            // tabCol holds the columns not excluded by AUD2_TAB_COL, the same set that forms the
            // trigger's UPDATE OF list.
            DataSet tabCol = GetDataSet(strSql);

            // For each column, insUpdString gets V_RECORD_NEW.col := NEW.col; while updString and
            // delString get V_RECORD_OLD.col := OLD.col;, one per line, with lines after the first
            // indented 12 spaces.
            foreach (DataRow dr in colDetails.Tables[0].Rows)
            {
                if (string.IsNullOrEmpty(insUpdString))
                {
                    insUpdString += string.Format("V_RECORD_NEW.{0} := NEW.{1};\n", dr["COLUMN_NAME"], dr["COLUMN_NAME"]);
                    // Only when every column is excluded, so tabCol is empty, do insUpdString1 and
                    // updString1 list all columns here as 'V_RECORD_NEW.col col' or
                    // 'V_RECORD_OLD.col col' pairs, leaving DATAVERSION out; otherwise they are
                    // built from tabCol in the next loop.
                    if (tabCol.Tables[0].Rows.Count == 0 && dr["COLUMN_NAME"].ToString().ToUpper() != "DATAVERSION")
                    {
                        insUpdString1 = insUpdString1 + string.Format("V_RECORD_NEW.{0}",dr["COLUMN_NAME"]) + string.Format(" {0},\n",dr["COLUMN_NAME"]);
                    }
                }
                else
                {
                    insUpdString = insUpdString + new string(' ', 12) + string.Format("V_RECORD_NEW.{0} := NEW.{1};\n",
                                                    dr["COLUMN_NAME"], dr["COLUMN_NAME"]);
                    if (tabCol.Tables[0].Rows.Count == 0 && dr["COLUMN_NAME"].ToString().ToUpper() != "DATAVERSION")
                    {
                        insUpdString1 = insUpdString1 + new string(' ', 18) + string.Format("V_RECORD_NEW.{0}",dr["COLUMN_NAME"]) + string.Format(" {0},\n",dr["COLUMN_NAME"]); 
                    }
                }
                if (string.IsNullOrEmpty(updString))
                {
                    updString += string.Format("V_RECORD_OLD.{0} := OLD.{1};\n",
                                                        dr["COLUMN_NAME"], dr["COLUMN_NAME"]);
                    if (tabCol.Tables[0].Rows.Count == 0 && dr["COLUMN_NAME"].ToString().ToUpper() != "DATAVERSION")
                    {
                        updString1 = updString1 + string.Format("V_RECORD_OLD.{0}", dr["COLUMN_NAME"]) + string.Format(" {0},\n",dr["COLUMN_NAME"]);
                    }
                }
                else
                {
                    updString = updString + new string(' ', 12) + string.Format("V_RECORD_OLD.{0} := OLD.{1};\n",
                                                                dr["COLUMN_NAME"], dr["COLUMN_NAME"]);
                    if (tabCol.Tables[0].Rows.Count == 0 && dr["COLUMN_NAME"].ToString().ToUpper() != "DATAVERSION")
                    {
                        updString1 = updString1 + new string(' ', 18) + string.Format("V_RECORD_OLD.{0}", dr["COLUMN_NAME"]) + string.Format(" {0},\n",dr["COLUMN_NAME"]);
                    }
                }
                if (string.IsNullOrEmpty(delString))
                {
                    delString += string.Format("V_RECORD_OLD.{0} := OLD.{1};\n",
                                               dr["COLUMN_NAME"], dr["COLUMN_NAME"]);
                }
                else
                {
                    delString = delString + new string(' ', 12) + string.Format("V_RECORD_OLD.{0} := OLD.{1};\n",
                                                                dr["COLUMN_NAME"], dr["COLUMN_NAME"]);
                }
            }

            insUpdString = insUpdString.TrimEnd(new Char[] { '\n' });
            updString = updString.TrimEnd(new Char[] { '\n' });
            delString = delString.TrimEnd(new Char[] { '\n' });

            // Builds the lists from the non-excluded columns: updateCol as the UPDATE OF list,
            // insUpdString1 as 'V_RECORD_NEW.col col' pairs, updString1 as bare V_RECORD_OLD.col
            // values, delCol as column names and delStr as V_RECORD_NEW.col values, each entry
            // ending in a comma and newline.
            foreach (DataRow dr in tabCol.Tables[0].Rows)
            {
                if (string.IsNullOrEmpty(updateCol))
                {
                    updateCol = updateCol + "OF   " + dr["COLUMN_NAME"].ToString() + ",\n";
                }
                else
                {
                    updateCol = updateCol + new string(' ', 36) + dr["COLUMN_NAME"].ToString() + ",\n";
                }

                if (string.IsNullOrEmpty(insUpdString1))
                {
                    insUpdString1 = insUpdString1 + string.Format("V_RECORD_NEW.{0}", dr["COLUMN_NAME"]) + string.Format(" {0},\n",dr["COLUMN_NAME"]);
                }
                else
                {
                    insUpdString1 = insUpdString1 + new string(' ', 18) + string.Format("V_RECORD_NEW.{0}", dr["COLUMN_NAME"]) + string.Format(" {0},\n",dr["COLUMN_NAME"]);
                }

                if (string.IsNullOrEmpty(updString1))
                {
                    updString1 = updString1 + string.Format("V_RECORD_OLD.{0},\n", dr["COLUMN_NAME"]);
                }
                else
                {
                    updString1 = updString1 + new string(' ', 18) + string.Format("V_RECORD_OLD.{0},\n",dr["COLUMN_NAME"]);
                }

                if (string.IsNullOrEmpty(delCol))
                {
                    delCol = delCol + dr["COLUMN_NAME"].ToString() + ",\n";
                }
                else
                {
                    delCol = delCol + new string(' ', 36) + dr["COLUMN_NAME"].ToString() + ",\n";
                }
                if (string.IsNullOrEmpty(delStr))
                {
                    delStr = delStr + string.Format("V_RECORD_NEW.{0},\n", dr["COLUMN_NAME"]);
                }
                else
                {
                    delStr = delStr + new string(' ', 28) + string.Format("V_RECORD_NEW.{0},\n",dr["COLUMN_NAME"]);
                }
            }

            // Newlines are trimmed before commas because each entry ends in a comma followed by a
            // newline; trimming the comma first would find a newline at the end and remove
            // nothing.
            updateCol = updateCol.TrimEnd(new Char[] { '\n' });
            insUpdString1 = insUpdString1.TrimEnd(new Char[] { '\n' });
            updString1 = updString1.TrimEnd(new Char[] { '\n' });
            delCol = delCol.TrimEnd(new Char[] { '\n' });
            delStr = delStr.TrimEnd(new Char[] { '\n' });

            updateCol = updateCol.TrimEnd(new Char[] { ',' });
            updString1 = updString1.TrimEnd(new Char[] { ',' });
            insUpdString1 = insUpdString1.TrimEnd(new Char[] { ',' });
            delCol = delCol.TrimEnd(new Char[] { ',' });
            delStr = delStr.TrimEnd(new Char[] { ',' });

            // Only updateCol has its runs of spaces turned into tabs, as in the creation script;
            // the other lists keep their space indents.
            updateCol = System.Text.RegularExpressions.Regex.Replace(updateCol, @" {2,}", "\t");

            // TRIGGER_TEMPLATE from this row picks the template below, and UNIQUE_INDEX_COLUMNS,
            // separated by '#', forms the conditions that find the matching audit row.
            strSql = string.Format("SELECT UNIQUE_INDEX_COLUMNS,TRIGGER_TEMPLATE  FROM AUD2_TABLE WHERE UPPER(TABLE_NAME) = '{0}'"
                                                    , base_table_name.ToUpper());
            foreach (DataRow dr in GetDataSet(strSql).Tables[0].Rows)
            {
                triggerSourceCode_1 = dr["TRIGGER_TEMPLATE"].ToString();
                string[] arrKeyColumns = new string[0];
                string unqKeyColumns = dr["UNIQUE_INDEX_COLUMNS"].ToString();
                if (!string.IsNullOrEmpty(unqKeyColumns))
                {
                    arrKeyColumns = unqKeyColumns.Split('#');
                }
                for (int i = 0; i < arrKeyColumns.Length; i++)
                {
                    // An entry wrapped in NVL( or COALESCE( is compared as an expression: FC is
                    // the text between the opening parenthesis and the first comma, SC the text
                    // between that comma and the first closing parenthesis. COALESCE(STORE_ID,0)
                    // gives FC STORE_ID and SC 0, so WHERE COALESCE(STORE_ID,0) =
                    // COALESCE(V_RECORD_NEW.STORE_ID,0); an NVL entry keeps NVL on the left but
                    // gets COALESCE on the right.
                    if (arrKeyColumns[i].Contains("NVL(") || arrKeyColumns[i].Contains("COALESCE("))
                    {
                        int indx1 = arrKeyColumns[i].IndexOf("(");
                        int indx2 = arrKeyColumns[i].IndexOf(",");
                        int indx3 = arrKeyColumns[i].IndexOf(")");

                        int Len = indx2 - indx1;
                        string FC = arrKeyColumns[i].Substring(indx1 + 1, Len - 1);

                        int Len2 = indx3 - indx2;
                        string SC = arrKeyColumns[i].Substring(indx2 + 1, Len2 - 1);

                        if (string.IsNullOrEmpty(unqCheckCond))
                        {
                            unqCheckCond += "WHERE " + arrKeyColumns[i] + " =  COALESCE(V_RECORD_NEW." + FC + "," + SC + ")\n";
                        }
                        else
                        {
                            unqCheckCond = unqCheckCond + new string(' ', 28) + "AND " + arrKeyColumns[i] + " =  COALESCE(V_RECORD_NEW." + FC + "," + SC + ")\n";
                        }

                        if (string.IsNullOrEmpty(unqCheckCondOld))
                        {
                            unqCheckCondOld += "WHERE " + arrKeyColumns[i] + " =  COALESCE(V_RECORD_OLD." + FC + "," + SC + ")\n";
                        }
                        else
                        {
                            unqCheckCondOld = unqCheckCondOld + new string(' ', 28) + "AND " + arrKeyColumns[i] + " =  COALESCE(V_RECORD_OLD." + FC + "," + SC + ")\n";
                        }


                    }
                    else
                    {
                        // A plain column is matched against the same column of the new or old
                        // record: ICODE gives WHERE ICODE =  V_RECORD_NEW.ICODE, and further
                        // columns are joined with AND on lines indented 28 spaces.
                        if (string.IsNullOrEmpty(unqCheckCond))
                        {
                            unqCheckCond += "WHERE " + arrKeyColumns[i] + " =  V_RECORD_NEW." + arrKeyColumns[i] + "\n";
                        }
                        else
                        {
                            unqCheckCond = unqCheckCond + new string(' ', 28) + "AND " + arrKeyColumns[i] + " =  V_RECORD_NEW." + arrKeyColumns[i] + "\n";
                        }


                        if (string.IsNullOrEmpty(unqCheckCondOld))
                        {
                            unqCheckCondOld += "WHERE " + arrKeyColumns[i] + " =  V_RECORD_OLD." + arrKeyColumns[i] + "\n";
                        }
                        else
                        {
                            unqCheckCondOld = unqCheckCondOld + new string(' ', 28) + "AND " + arrKeyColumns[i] + " =  V_RECORD_OLD." + arrKeyColumns[i] + "\n";
                        }

                    }
                }

                // Each condition ends with a TRANSACTION_ID match, so with key ICODE the
                // new-record condition reads WHERE ICODE = V_RECORD_NEW.ICODE AND TRANSACTION_ID =
                // V_RECORD_NEW.TRANSACTION_ID, the same column set GetIndexScript puts into the
                // audit table's unique index.
                unqCheckCondOld = unqCheckCondOld + new string(' ', 28) + "AND TRANSACTION_ID =  V_RECORD_OLD.TRANSACTION_ID";
                unqCheckCond = unqCheckCond + new string(' ', 28) + "AND TRANSACTION_ID =  V_RECORD_NEW.TRANSACTION_ID";
            }


            strSql = string.Format("SELECT HEADER_KEY  FROM AUD2_TABLE WHERE UPPER(TABLE_NAME) = '{0}'", base_table_name.ToUpper());
            DataSet dsHeaderKey = GetDataSet(strSql);
            headerKdy = "";
            foreach (DataRow dr in dsHeaderKey.Tables[0].Rows)
            {
                headerKdy = dr["HEADER_KEY"].ToString();
            }

            // HEADER_KEY is separated by '#': A#B becomes A:: TEXT ||'#'||OLD.B:: TEXT for the old
            // record and the same with NEW. for the new one, each column cast to text and joined
            // with '#'. The first column gets no OLD. or NEW. prefix from this code, and an empty
            // key gives just ':: TEXT'.
            oldHeaderKdy = headerKdy.Replace("#", ":: TEXT ||'#'||OLD.");
            oldHeaderKdy += ":: TEXT";
            newHeaderKey = headerKdy.Replace("#", ":: TEXT ||'#'||NEW.");
            newHeaderKey += ":: TEXT";

            // Exactly AuditTriggerTemplateAllColumnsNew selects the all-columns template with a
            // lower-cased table name; any other value, including empty when no AUD2_TABLE row
            // exists, selects the delete-insert template, which also takes the delete lists and
            // header keys and uses the table name as passed. Replace leaves a template unchanged
            // where a placeholder is absent.
            if (triggerSourceCode_1 == "AuditTriggerTemplateAllColumnsNew")
            {
                triggerSourceCode = Properties.Resource.AuditTriggerTemplateAllColumnNew_PG;

                triggerSourceCode = triggerSourceCode.Replace("<v_table_name>", base_table_name.ToLower());
                triggerSourceCode = triggerSourceCode.Replace("<update_of_columns>", updateCol);
                triggerSourceCode = triggerSourceCode.Replace("<audit_table_name>", "AUD2_" + base_table_name);
                triggerSourceCode = triggerSourceCode.Replace("<ins_upd_string>", insUpdString);
                triggerSourceCode = triggerSourceCode.Replace("<upd_string>", updString);
                triggerSourceCode = triggerSourceCode.Replace("<del_string>", delString);
                triggerSourceCode = triggerSourceCode.Replace("<v_audit_module>", audit_module_shortcode);
                triggerSourceCode = triggerSourceCode.Replace("<v_audit_module_name>", audit_module_name);
                triggerSourceCode = triggerSourceCode.Replace("<upd_new_string>", insUpdString1);
                triggerSourceCode = triggerSourceCode.Replace("<upd_old_string>", updString1);
                triggerSourceCode = triggerSourceCode.Replace("<unique_check_condition>", unqCheckCond);
                triggerSourceCode = triggerSourceCode.Replace("<unique_check_condition_old>", unqCheckCondOld);
                triggerSourceCode = triggerSourceCode.Replace("<header_key_column>", headerKdy);
            }
            else
            {
                triggerSourceCode = Properties.Resource.AudittriggerTemplateAllColumnsDeleteInsertNew_PG;

                triggerSourceCode = triggerSourceCode.Replace("<v_table_name>", base_table_name);
                triggerSourceCode = triggerSourceCode.Replace("<update_of_columns>", updateCol);
                triggerSourceCode = triggerSourceCode.Replace("<audit_table_name>", "AUD2_" + base_table_name);
                triggerSourceCode = triggerSourceCode.Replace("<ins_upd_string>", insUpdString);
                triggerSourceCode = triggerSourceCode.Replace("<upd_string>", updString);
                triggerSourceCode = triggerSourceCode.Replace("<del_string>", delString);
                triggerSourceCode = triggerSourceCode.Replace("<v_audit_module>", audit_module_shortcode);
                triggerSourceCode = triggerSourceCode.Replace("<v_audit_module_name>", audit_module_name);
                triggerSourceCode = triggerSourceCode.Replace("<upd_new_string>", insUpdString1);
                triggerSourceCode = triggerSourceCode.Replace("<upd_old_string>", updString1);
                triggerSourceCode = triggerSourceCode.Replace("<unique_check_condition>", unqCheckCond);
                triggerSourceCode = triggerSourceCode.Replace("<unique_check_condition_old>", unqCheckCondOld);
                triggerSourceCode = triggerSourceCode.Replace("<del_of_columns>", delCol);
                triggerSourceCode = triggerSourceCode.Replace("<del_new_string>", delStr);
                triggerSourceCode = triggerSourceCode.Replace("<NEW_HEADER_KEY>", newHeaderKey);
                triggerSourceCode = triggerSourceCode.Replace("<OLD_HEADER_KEY>", oldHeaderKdy);
            }
            string tgText = triggerSourceCode;

            return tgText;

        }
        /// <summary>
        /// Getting Module name of the base table
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetAud2ModuleName(string tableName)
        {
            string sqlSetUpAudit = string.Empty;
            string strTableName = tableName;
            // Finds the name of the module whose shortcode AUD2_TABLE gives for the table; Rows[0]
            // throws IndexOutOfRangeException when nothing matches, and when several modules match
            // the first row returned is used.
            sqlSetUpAudit = "SELECT NAME FROM AUD2_MODULE WHERE SHORTCODE IN (SELECT MODULE_SHORTCODE FROM AUD2_TABLE WHERE UPPER(TABLE_NAME) = '" + strTableName.ToUpper() + "')";
            return GetDataSet(sqlSetUpAudit).Tables[0].Rows[0]["NAME"].ToString();
        }

        /// <summary>
        /// Getting Module shortcode of the base table
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetAUD2ModuleShortcode(string tableName)
        {
            string sqlSetUpAudit = string.Empty;
            string strTableName = tableName;
            // Returns the first matching MODULE_SHORTCODE; a table listed under several modules
            // yields whichever row comes back first, and no row at all throws
            // IndexOutOfRangeException.
            sqlSetUpAudit = "SELECT MODULE_SHORTCODE FROM AUD2_TABLE WHERE UPPER(TABLE_NAME) = '" + strTableName.ToUpper() + "'";
            return GetDataSet(sqlSetUpAudit).Tables[0].Rows[0]["MODULE_SHORTCODE"].ToString();
        }

        /// <summary>
        /// Collecting audit table column data type complex for DDLs
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="dataType"></param>
        /// <param name="dataLength"></param>
        /// <param name="precision"></param>
        /// <param name="scale"></param>
        /// <param name="nullable"></param>
        public void GetAuditColumnDataType(string tableName, string columnName, out string dataType, out string dataLength, out string precision, out string scale, out string nullable)
        {
            String sql = string.Empty;
            // Reads one column's attributes from information_schema in any schema by upper-cased
            // names; numeric scale and precision default to 0 when null, so callers see '0' for
            // non-numeric types, while a null character_maximum_length reaches the caller as an
            // empty string through DBNull's ToString.
            sql = "SELECT table_name, ordinal_position as column_id, column_name, COALESCE(data_type, '') as data_type,COALESCE(numeric_scale, 0) as data_scale, COALESCE(numeric_precision, 0) as data_precision, is_nullable as nullable, character_maximum_length as data_length FROM information_schema.columns WHERE upper(table_name) = '" + tableName.ToUpper() + "' and upper(column_name) = '" + columnName.ToUpper() + "'";
            Logger.LogToFile("HOUPDATE_Line2");
            Logger.LogToFile(sql);
            DataSet dsColumn = GetDataSet(sql);
            // Only the first row is read, so a column missing from the table throws
            // IndexOutOfRangeException; the upper-case names find the lower-case aliases because
            // DataRow column lookup by name falls back to a case-insensitive match.
            dataType = dsColumn.Tables[0].Rows[0]["DATA_TYPE"].ToString();
            dataLength = dsColumn.Tables[0].Rows[0]["DATA_LENGTH"].ToString();
            precision = dsColumn.Tables[0].Rows[0]["DATA_PRECISION"].ToString();
            scale = dsColumn.Tables[0].Rows[0]["DATA_SCALE"].ToString();
            nullable = dsColumn.Tables[0].Rows[0]["NULLABLE"].ToString();
            Logger.LogToFile("HOUPDATE_Line3");
            Logger.LogToFile("Value of nullable " + nullable);
        }

        /// <summary>
        /// To build DDL statement for table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="dataType"></param>
        /// <param name="dataLength"></param>
        /// <param name="precision"></param>
        /// <param name="scale"></param>
        /// <param name="nullable"></param>
        /// <returns></returns>
        public static string BuildAuditColumnDDL(string tableName, string columnName, string dataType,
                                                  string dataLength, string precision, string scale, string nullable)
        {
            Logger.LogToFile("HOUPDATE_Line4");

            // Turns one column's information_schema attributes into 'name type[(size)] ,' for the
            // ALTER statements of the audit sync. Numeric types are tested first, then character
            // types, then date and time types; any other type, such as boolean or smallint,
            // throws.
            string strDDLStatement = "";
            // The YES and NO branches produce the same type text; neither writes a NOT NULL
            // clause, and they differ only in the spacing before the trailing comma.
            if (nullable.ToUpper() == "YES")
            {
                Logger.LogToFile("HOUPDATE_Line5" + "  tableName - " + tableName + " columnName - " + columnName +
                                                          " datatype -" + dataType + " datalemgth " + dataLength + " precision " + precision +
                                                         " scale -" + scale + " nullable" + nullable);
                // Condition 1 : if numeric datatype
                if (   dataType.Contains("numeric") || dataType.Contains("double precision") || dataType.Contains("bigint") || dataType.Contains("integer"))
                {
                    Logger.LogToFile("HOUPDATE_Line5");
                    // Precision '0' comes from the COALESCE in GetAuditColumnDataType for a
                    // numeric declared without precision, so the bare type is written, as in
                    // amount numeric ,.
                    if (precision == "0")
                    {
                        strDDLStatement = strDDLStatement + columnName + " " + dataType + " ,";

                    }
                    else
                    {
                        Logger.LogToFile("HOUPDATE_Line7");
                        Logger.LogToFile(strDDLStatement);
                        // With a non-zero scale both numbers are written: precision 10 and scale 2
                        // give qty numeric (10,2) ,.
                        if (scale != "0")
                        {
                            strDDLStatement = strDDLStatement + columnName + " " + dataType + " (" + precision + "," + scale + ") ,";
                        }
                        else
                        {
                            Logger.LogToFile("HOUPDATE_Line8");
                            // Integer and double precision types never take a size in PostgreSQL, so
                            // their precision is dropped even when information_schema reports one.
                            if (dataType.Contains("bigint") || dataType.Contains("integer") || dataType.Contains("double precision"))
                            {
                                strDDLStatement = strDDLStatement + columnName + " " + dataType + " ,";
                            }
                            else
                            {
                                // A numeric with scale 0 keeps only its precision, so
                                // numeric(12,0) is written as numeric (12).
                                strDDLStatement = strDDLStatement + columnName + " " + dataType + " (" + precision + ") ,";
                            }
                        }
                    }
                    Logger.LogToFile("1. If strDDLStatement: " + strDDLStatement);
                }

                // Condition 2 : if datatype is VARCHAR2
                else if (dataType.Contains("character varying") || dataType.Contains("character") || dataType.Contains("text") || dataType.Contains("varchar"))
                {
                    // Character types carry their maximum length when information_schema reports
                    // one: character varying with length 20 gives code character varying (20) ,,
                    // while text has no length and is written bare.
                    if(!String.IsNullOrWhiteSpace(dataLength))
                    {
                        strDDLStatement = strDDLStatement + columnName + " " + dataType + " (" + dataLength + ") ,";
                    }
                    else
                    {
                        strDDLStatement = strDDLStatement + columnName + " " + dataType + " ,";
                    }
                    Logger.LogToFile("2. else If strDDLStatement: " + strDDLStatement);
                }
                // Condition 3 : if Date

                else if (dataType.Contains("date") || dataType.Contains("time") || dataType.Contains("timestamp") || dataType.Contains("timestamp with time zone") || dataType.Contains("timestamp without time zone") || dataType.Contains("interval"))
                {
                    // Date and time types are written without size; because 'character' is tested
                    // first, no character type reaches this branch, and 'timestamp without time
                    // zone' is caught through 'time'.
                    Logger.LogToFile("HOUPDATE_Line10");
                    strDDLStatement = strDDLStatement + columnName + " " + dataType + " ,";
                    Logger.LogToFile("3. else If strDDLStatement: " + strDDLStatement);
                } 

                else
                {
                    Logger.LogToFile("HOUPDATE_Line11");
                    // The table name is added to the message whenever one was passed.
                    if (!String.IsNullOrEmpty(tableName))
                    {
                        Logger.LogToFile("HOUPDATE_Line12");
                        throw new Exception(string.Format("Column data type '{0}' for table '{1}' is not yet supported.", dataType, tableName));
                    }
                    else
                    {
                        Logger.LogToFile("HOUPDATE_Line13");
                        throw new Exception(string.Format("Column data type '{0}' is not yet supported.", dataType));
                    }
                }
            }

            else
            {
                Logger.LogToFile("HOUPDATE_Line5" + "  tableName - " + tableName + " columnName - " + columnName +
                                                          " datatype -" + dataType + " datalemgth " + dataLength + " precision " + precision +
                                                         " scale -" + scale + " nullable" + nullable);
                Logger.LogToFile("HOUPDATE_Line14");
                // Same numeric tests as the nullable branch, so the same precision and scale rules
                // apply here.
                if (dataType.Contains("numeric") || dataType.Contains("double precision") || dataType.Contains("bigint") || dataType.Contains("integer"))
                {
                    Logger.LogToFile("HOUPDATE_Line5");
                    if (precision == "0")
                    {
                        strDDLStatement = strDDLStatement + columnName + " " + dataType + ",";
                    }
                    else
                    {
                        Logger.LogToFile("HOUPDATE_Line7");
                        Logger.LogToFile(strDDLStatement);
                        if (scale != "0")
                        {
                            strDDLStatement = strDDLStatement + columnName + " " + dataType + " (" + precision + "," + scale + ") ,";
                        }
                        else
                        {
                            Logger.LogToFile("HOUPDATE_Line8");
                            if (dataType.Contains("bigint") || dataType.Contains("integer") || dataType.Contains("double precision"))
                            {
                                strDDLStatement = strDDLStatement + columnName + " " + dataType + " ,";
                            }
                            else
                            {
                                strDDLStatement = strDDLStatement + columnName + " " + dataType + " (" + precision + ") ,";
                            }
                        }
                    }
                }

                // Condition 2 : if datatype is VARCHAR2
                else if (dataType.Contains("character varying") || dataType.Contains("text") || dataType.Contains("character"))
                {
                    // Unbounded text or varchar has no length, so no parenthesis is written.
                    if (!String.IsNullOrWhiteSpace(dataLength))
                    {
                        strDDLStatement = strDDLStatement + columnName + " " + dataType + " (" + dataLength + "),";
                    }
                    else
                    {
                        strDDLStatement = strDDLStatement + columnName + " " + dataType + ",";
                    }
                }
                // Condition 3 : if Date

                else if (dataType.Contains("date") || dataType.Contains("time") || dataType.Contains("timestamp") || dataType.Contains("timestamp with time zone") || dataType.Contains("timestamp without time zone") || dataType.Contains("interval"))
                {
                    Logger.LogToFile("HOUPDATE_Line19");
                    strDDLStatement = strDDLStatement + columnName + " " + dataType + ",";
                }
                else
                {
                    Logger.LogToFile("HOUPDATE_Line20");
                    if (!String.IsNullOrEmpty(tableName))
                    {
                        Logger.LogToFile("HOUPDATE_Line21");
                        throw new Exception(string.Format("Column data type '{0}' for table '{1}' is not yet supported.", dataType, tableName));
                    }
                    else
                    {
                        Logger.LogToFile("HOUPDATE_Line22");
                        throw new Exception(string.Format("Column data type '{0}' is not yet supported.", dataType));
                    }
                }
            }

            Logger.LogToFile("HOUPDATE_Line23");
            // Trim removes outer spaces but keeps the trailing comma; callers strip the last comma
            // after joining several definitions.
            return strDDLStatement.Trim();
        }

        /// <summary>
        /// Called only by migration routine to execute non queries
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="asStoredProc"></param>
        private void ExecuteNonQuery(string sql, bool asStoredProc = false)
        {
            try
            {
                // Behaves like the string overload of RunLoggedExecuteNonQuery_Local: timeout
                // applied, indent raised for the call, SQL and error logged and rethrown on
                // failure. The audit sync uses it for view scripts and metadata inserts.
                Logger.IndentLevel++;
                DbCommand command = POSDB.GetSqlStringCommand(sql);

                if (asStoredProc)
                {
                    command.CommandType = CommandType.StoredProcedure;
                }
                else
                {
                    command.CommandType = CommandType.Text;
                }

                command.CommandTimeout = _commandTimeout;
                POSDB.ExecuteNonQuery(command);
            }
            catch (Exception exc)
            {
                Logger.LogToFile(sql);
                Logger.LogError(exc);
                throw;
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// For table index creation
        /// </summary>
        /// <param name="base_table"></param>
        /// <param name="audit_table_name"></param>
        /// <param name="tableShortName"></param>
        /// <returns></returns>
        private List<string> GetIndexScript(string base_table, string audit_table_name, string tableShortName)

        {
            // Returns CREATE INDEX statements for a new audit table: plain indexes on
            // TRANSACTION_ID, ACTION_SUBTYPE and the base table's primary-key column, then a
            // unique index on UNIQUE_INDEX_COLUMNS plus TRANSACTION_ID. The list stays empty when
            // the base table has no primary key.
            List<string> indexCommands = new List<string>();
            String sql = string.Empty;
            String indexShortName = audit_table_name;
            string primaryKey = null;
            // Primary-key columns from information_schema, matched by upper-cased table name in
            // any schema.
            sql = "SELECT kcu.column_name FROM information_schema.table_constraints tc JOIN information_schema.key_column_usage kcu ON tc.constraint_catalog = kcu.constraint_catalog AND tc.constraint_schema = kcu.constraint_schema AND tc.constraint_name = kcu.constraint_name WHERE UPPER(tc.table_name) = UPPER('"+ base_table + "') AND tc.constraint_type = 'PRIMARY KEY'";
            DataSet dataSet = GetDataSet(sql);
            if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first key column returned is used, so for a composite key just one of
                // its columns gets the _I03 index.
                primaryKey = dataSet.Tables[0].Rows[0]["column_name"].ToString();
                if (!string.IsNullOrWhiteSpace(tableShortName))
                {
                    // Index names start from AUD2_<short name> when AUD2_TABLE gives one, else
                    // from the audit table name: short name ITM gives AUD2_ITM_I01, AUD2_ITM_I02,
                    // AUD2_ITM_I03 and AUD2_ITM_UI01.
                    indexShortName = "AUD2_" + tableShortName;
                }
                indexCommands.Add("CREATE INDEX " + indexShortName + "_I01 ON " + audit_table_name + " (TRANSACTION_ID)");
                indexCommands.Add("CREATE INDEX " + indexShortName + "_I02 ON " + audit_table_name + " (ACTION_SUBTYPE)");
                indexCommands.Add("CREATE INDEX " + indexShortName + "_I03 ON " + audit_table_name + " (" + primaryKey + ")");

                sql = (string.Format("SELECT UNIQUE_INDEX_COLUMNS,TRIGGER_TEMPLATE  FROM AUD2_TABLE WHERE UPPER(TABLE_NAME) = '{0}'", base_table.ToUpper()));
                DataSet dsCols = GetDataSet(sql);
                string strKeyColumns = "";
                foreach (DataRow dr in dsCols.Tables[0].Rows)
                {
                    string unqKeyColumns = dr["UNIQUE_INDEX_COLUMNS"].ToString();
                    string[] arrKeyColumns = new string[0];
                    if (!string.IsNullOrEmpty(unqKeyColumns))
                    {
                        // UNIQUE_INDEX_COLUMNS is split on '#' and each entry is appended followed
                        // by a comma.
                        arrKeyColumns = unqKeyColumns.Split('#');
                    }
                    for (int i = 0; i < arrKeyColumns.Length; i++)
                    {
                        strKeyColumns = strKeyColumns + arrKeyColumns[i] + ",";
                    }
                }

                // TRANSACTION_ID closes the list, so ICODE#COALESCE(STORE_ID,0) gives CREATE
                // UNIQUE INDEX AUD2_ITM_UI01 ON AUD2_ITEM
                // (ICODE,COALESCE(STORE_ID,0),TRANSACTION_ID); with no key columns the unique
                // index covers TRANSACTION_ID alone.
                strKeyColumns = strKeyColumns + "TRANSACTION_ID";
                indexCommands.Add("CREATE UNIQUE INDEX " + indexShortName + "_UI01 ON " + audit_table_name + " (" + strKeyColumns + ")");
            }            
            return indexCommands;
        }

        /// <summary>
        /// For getting view script
        /// </summary>
        /// <param name="viewTableName"></param>
        /// <returns></returns>
        private string GetAuditViewScript(string viewTableName)
        {
            string sql = "select view_script from aud_views where view_name " + viewTableName.ToLower();
            return "CREATE OR REPLACE VIEW " + viewTableName + " AS " + sql;
        }

        /// <summary>
        /// Reads the scrambled SW_LICENSEDATA from Packdef row 0, unscrambles it with Decrypt and
        /// turns each segment delimited by '#' into an ActiveLicenseInfo; an empty or missing value
        /// gives an empty list.
        /// </summary>
        public IList<ActiveLicenseInfo> GetDecryptedLicenseDetails()
        {
            DataSet retDs = new DataSet();
            retDs = GetLicenseData();
            List<ActiveLicenseInfo> liclist = new List<ActiveLicenseInfo>();
            String sw_license = string.Empty;
            if (retDs.Tables.Count > 0)
            {
                if (retDs.Tables[0].Rows.Count > 0)
                {
                    sw_license = Convert.ToString(retDs.Tables[0].Rows[0]["SW_LICENSEDATA"]);
                }
            }
            if (!string.IsNullOrEmpty(sw_license))
            {
                string str_licenses = Decrypt(sw_license);
                // The balancing group pairs an opening '#' with the next '#' lazily, so each match
                // is one '#...#' segment: '#F1|0|5##F2|d|2#' yields '#F1|0|5#' and '#F2|d|2#'.
                var pattern = "(?<open>\\#).*?(?<final-open>\\#)";
                string str_license_src = str_licenses;
                Regex regex = new Regex(pattern);
                List<string> list = regex.Matches(str_license_src).Cast<Match>().Select(m => m.Value).ToList();

                foreach (var item in list)
                {
                    // Each segment is stripped of '#' and split on '|': part 0 is the feature
                    // code, part 1 the expiry as yyyyMMdd or 0 for Perpetual, part 2 the count;
                    // segments with fewer than three parts are skipped and parts beyond the third
                    // are ignored.
                    var item1 = item.Trim('#').Split('|');
                    if (item1.Length >= 3)
                    {
                        // ToShortDateString formats with the current culture, so the displayed
                        // expiry depends on the machine's regional settings.
                        ActiveLicenseInfo actInfo = new ActiveLicenseInfo { FeatureCode = item1[0], ExpiryDate = item1[1] != "0" ? ConvertToDateTime(item1[1], "yyyyMMdd").ToShortDateString() : "Perpetual", Count = item1[2] };
                        liclist.Add(actInfo);
                    }
                }
            }
            return liclist;

        }

        private DateTime ConvertToDateTime(string dValue, string suppliedDtfromat)
        {
            DateTime rDateTime;
            // The TryParseExact result is not checked: text that does not fit the format leaves
            // DateTime.MinValue, which the caller then displays as the expiry.
            DateTime.TryParseExact(dValue.Trim(), suppliedDtfromat, CultureInfo.CurrentCulture, DateTimeStyles.None, out rDateTime);
            return rDateTime;
        }

        /// <summary>
        /// Reads the license columns of Gateway.Packdef without logging or timeout override; any
        /// exception is swallowed and null is returned instead of a DataSet.
        /// </summary>
        private DataSet GetLicenseData()
        {
            try
            {
                string sqlLICS = "SELECT SW_LICENSEDATA, SW_INSTALLDATE, SW_SERIAL FROM GATEWAY.PACKDEF";
                DbCommand command = POSDB.GetSqlStringCommand(sqlLICS);
                command.CommandType = CommandType.Text;
                return POSDB.ExecuteDataSet(command);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
