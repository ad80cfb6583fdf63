/*
 * Defines typed DataTables whose rows the form's grids bind to. Each table names and orders its
 * columns in its constructor, and its row class reads and writes those columns by name with a
 * direct cast. Four of the tables derive from TypedTableBase and override GetRowType and
 * NewRowFromBuilder, so every row they create, by NewRow or by Rows.Add with a value array, is
 * their own row class. The file list table is a plain DataTable with untyped rows. The Add methods
 * that take values pass them by position, so they depend on the column order set in each
 * constructor.
 */
using System;
using System.Data;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Typed tables behind the form's grids: the database updates, the dependency files, the
    /// software files, and the installation's services and running processes.
    /// </summary>
    public class AutoUpdateCollection : DataSet
    {
        /// <summary>
        /// Only Selected (0) and Status (empty) get default values. Every other column stays DBNull
        /// until set, and reading it through the row's typed property then throws
        /// InvalidCastException, because DBNull cannot be cast to string, int or DateTime.
        /// </summary>
        public class UpdateListDataTable : TypedTableBase<UpdateListRow>
        {
            public UpdateListDataTable()
            {
                TableName = "UpdateList";
                Columns.Add("Selected", typeof(int)).DefaultValue = 0;
                Columns.Add("Version", typeof(string));
                Columns.Add("VersionDisplay", typeof(string));
                Columns.Add("CP", typeof(string));
                // Each patch flag is an int paired with a string column that holds its text for
                // display; the two are set separately, and nothing here keeps them in step.
                Columns.Add("DatabasePatchPresent", typeof(int));
                Columns.Add("DatabasePatchPresentDisplay", typeof(string));
                Columns.Add("FilePatchPresent", typeof(int));
                Columns.Add("FilePatchPresentDisplay", typeof(string));
                Columns.Add("ReleaseDate", typeof(DateTime));
                Columns.Add("Description", typeof(string));
                Columns.Add("AutoUpdateVersion", typeof(string));
                Columns.Add("ReleaseNotes", typeof(string));
                Columns.Add("WebCP", typeof(string));
                Columns.Add("Status", typeof(string)).DefaultValue = "";
            }

            /// <summary>
            /// Exposes the Selected column object so callers can refer to it without repeating its
            /// string name.
            /// </summary>
            public DataColumn SelectedColumn
            {
                get { return Columns["Selected"]; }
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row of this table an
            /// UpdateListRow.
            /// </summary>
            public UpdateListRow this[int index]
            {
                get { return (UpdateListRow)Rows[index]; }
            }

            /// <summary>
            /// Returns a detached row with the defaults already filled in; it joins the table only
            /// after AddUpdateListRow, and Rows.Add throws if the same row is added twice.
            /// </summary>
            public UpdateListRow NewUpdateListRow()
            {
                return (UpdateListRow)NewRow();
            }

            public void AddUpdateListRow(UpdateListRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(UpdateListRow);
            }

            /// <summary>
            /// DataTable calls this for each new row, so both NewRow and Rows.Add with an object
            /// array yield an UpdateListRow; GetRowType names the same class so the table's typed
            /// row arrays match.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UpdateListRow(builder);
            }
        }

        public class UpdateListRow : DataRow
        {
            internal UpdateListRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Each accessor goes through DataRow's string indexer, so a renamed column breaks it
            /// only at run time, with an ArgumentException.
            /// </summary>
            public int Selected { get { return (int)this["Selected"]; } set { this["Selected"] = value; } }
            public string Version { get { return (string)this["Version"]; } set { this["Version"] = value; } }
            public string VersionDisplay { get { return (string)this["VersionDisplay"]; } set { this["VersionDisplay"] = value; } }
            public string CP { get { return (string)this["CP"]; } set { this["CP"] = value; } }
            public int DatabasePatchPresent { get { return (int)this["DatabasePatchPresent"]; } set { this["DatabasePatchPresent"] = value; } }
            public string DatabasePatchPresentDisplay { get { return (string)this["DatabasePatchPresentDisplay"]; } set { this["DatabasePatchPresentDisplay"] = value; } }
            public int FilePatchPresent { get { return (int)this["FilePatchPresent"]; } set { this["FilePatchPresent"] = value; } }
            public string FilePatchPresentDisplay { get { return (string)this["FilePatchPresentDisplay"]; } set { this["FilePatchPresentDisplay"] = value; } }
            public DateTime ReleaseDate { get { return (DateTime)this["ReleaseDate"]; } set { this["ReleaseDate"] = value; } }
            public string Description { get { return (string)this["Description"]; } set { this["Description"] = value; } }
            public string AutoUpdateVersion { get { return (string)this["AutoUpdateVersion"]; } set { this["AutoUpdateVersion"] = value; } }
            public string ReleaseNotes { get { return (string)this["ReleaseNotes"]; } set { this["ReleaseNotes"] = value; } }
            public string WebCP { get { return (string)this["WebCP"]; } set { this["WebCP"] = value; } }
            public string Status { get { return (string)this["Status"]; } set { this["Status"] = value; } }
        }

        public class ThirdPartyFileListDataTable : TypedTableBase<ThirdPartyFileListRow>
        {
            public ThirdPartyFileListDataTable()
            {
                TableName = "ThirdPartyFileList";
                Columns.Add("Name", typeof(string));
                Columns.Add("CreatedOn", typeof(DateTime));
                Columns.Add("LastModifiedOn", typeof(DateTime));
                Columns.Add("Size", typeof(long));
                Columns.Add("Status", typeof(string));
                Columns.Add("SizeDisplay", typeof(string));
            }

            /// <summary>
            /// Passes the six values in column order, so Name, CreatedOn, LastModifiedOn, Size,
            /// Status and SizeDisplay must stay in that order in both places; Rows.Add converts
            /// each value to its column's type and throws if it cannot.
            /// </summary>
            public void AddThirdPartyFileListRow(string name, DateTime createdOn, DateTime lastModifiedOn, long size, string status, string sizeDisplay)
            {
                Rows.Add(name, createdOn, lastModifiedOn, size, status, sizeDisplay);
            }

            protected override Type GetRowType()
            {
                return typeof(ThirdPartyFileListRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ThirdPartyFileListRow(builder);
            }
        }

        /// <summary>
        /// Has no property for SizeDisplay; that column is reached only through the DataRow
        /// indexer.
        /// </summary>
        public class ThirdPartyFileListRow : DataRow
        {
            internal ThirdPartyFileListRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
            public DateTime CreatedOn { get { return (DateTime)this["CreatedOn"]; } set { this["CreatedOn"] = value; } }
            public DateTime LastModifiedOn { get { return (DateTime)this["LastModifiedOn"]; } set { this["LastModifiedOn"] = value; } }
            public long Size { get { return (long)this["Size"]; } set { this["Size"] = value; } }
            public string Status { get { return (string)this["Status"]; } set { this["Status"] = value; } }
        }

        /// <summary>
        /// A plain DataTable, so its rows are untyped DataRow objects read by column name.
        /// </summary>
        public class FileListDataTable : DataTable
        {
            public FileListDataTable()
            {
                TableName = "FileList";
                Columns.Add("FileName", typeof(string));
                Columns.Add("FileDir", typeof(string));
                Columns.Add("CreationTime", typeof(DateTime));
                Columns.Add("LastModificationTime", typeof(DateTime));
            }

            public void AddFileListRow(string fileName, string fileDir, DateTime creationTime, DateTime lastModificationTime)
            {
                Rows.Add(fileName, fileDir, creationTime, lastModificationTime);
            }
        }

        public class ServicesDataTable : TypedTableBase<ServicesRow>
        {
            public ServicesDataTable()
            {
                TableName = "Services";
                Columns.Add("Selected", typeof(int)).DefaultValue = 0;
                Columns.Add("ServiceName", typeof(string));
                Columns.Add("DisplayName", typeof(string));
                Columns.Add("Status", typeof(string));
            }

            /// <summary>
            /// Always passes 0 for Selected, so each added service starts unselected; the other
            /// three values follow the column order set in the constructor.
            /// </summary>
            public void AddServicesRow(string serviceName, string displayName, string status)
            {
                Rows.Add(0, serviceName, displayName, status);
            }

            protected override Type GetRowType()
            {
                return typeof(ServicesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ServicesRow(builder);
            }
        }

        /// <summary>
        /// Exposes Selected, ServiceName and Status only; DisplayName is reached through the
        /// indexer.
        /// </summary>
        public class ServicesRow : DataRow
        {
            internal ServicesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int Selected { get { return (int)this["Selected"]; } set { this["Selected"] = value; } }
            public string ServiceName { get { return (string)this["ServiceName"]; } set { this["ServiceName"] = value; } }
            public string Status { get { return (string)this["Status"]; } set { this["Status"] = value; } }
        }

        public class RunningProcessesDataTable : TypedTableBase<RunningProcessesRow>
        {
            public RunningProcessesDataTable()
            {
                TableName = "RunningProcesses";
                Columns.Add("ProcessId", typeof(int));
                Columns.Add("ProcessName", typeof(string));
                Columns.Add("FileName", typeof(string));
            }

            /// <summary>
            /// The values follow the column order ProcessId, ProcessName, FileName.
            /// </summary>
            public void AddRunningProcessesRow(int processId, string processName, string fileName)
            {
                Rows.Add(processId, processName, fileName);
            }

            protected override Type GetRowType()
            {
                return typeof(RunningProcessesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new RunningProcessesRow(builder);
            }
        }

        /// <summary>
        /// Only ProcessId has a typed property; the name and file columns are read through the
        /// indexer.
        /// </summary>
        public class RunningProcessesRow : DataRow
        {
            internal RunningProcessesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ProcessId { get { return (int)this["ProcessId"]; } set { this["ProcessId"] = value; } }
        }
    }
}
