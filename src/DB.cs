/*
 * Declares shared enumerations for database kind, session hosting mode, download source and target
 * database; most of them pin explicit integer values to their members.
 */
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using System.Data.SqlClient;
using HOAutoUpdate2_PG;

#region PG
using Devart.Data.PostgreSql;
#endregion

namespace HOAutoUpdate2_PG
{
    public enum DBType { NONE, ORACLE, POSTGRESQL };

    /// <summary>
    /// Numbering starts at 1, so a default zero value of this type matches neither named mode.
    /// </summary>
    public enum HostedInfratructure { DbSessionMode = 1, CacheSessionMode = 2 };

    public enum DownloadSource { Mirror1 = 0, Mirror2 = 1, Mirror3 = 2, IniFile = 3 }
}

namespace HOAutoUpdate2_PG.DBManager
{
    public enum DBTarget
    {
        OLAPWriteDB = 0,
        OLAPReadDB = 1,
        ProductionDB = 2,
    };
}
