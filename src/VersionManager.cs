using System;
using System.Data;
using System.IO;
using HOAutoUpdate2_PG.DBManager;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Reads and writes the installation's versions: the database version, CP and WebCP kept in
    /// Gateway.Packdef, and the version of the installed software files, kept in padded form in
    /// SWVersion.txt beside the executable.
    /// </summary>
    public class VersionManager
    {
        private readonly HOAutoUpdateDataAccess _DAL;

        public VersionManager(HOAutoUpdateDataAccess dal)
        {
            _DAL = dal;
        }

        private static string SoftwareVersionFile
        {
            get { return Path.Combine(AppContext.ApplicationPath, "SWVersion.txt"); }
        }

        public DataSet GetVersionDetails()
        {
            return _DAL.GetPackdefDetails();
        }

        /// <summary>
        /// The padded version of the installed software. Until a software update has written the
        /// file, the SW_Version recorded in Packdef is taken.
        /// </summary>
        public string GetSoftwareVersion()
        {
            if (File.Exists(SoftwareVersionFile))
            {
                return File.ReadAllText(SoftwareVersionFile).Trim();
            }
            return new PrerequisiteChecker().GetPaddedVersion(Convert.ToString(GetVersionDetails().Tables[0].Rows[0]["SW_Version"]));
        }

        public void WriteDBVersion(string version, string cp, string webCP)
        {
            _DAL.UpdateHODataVersion_Local(version, cp, webCP);
        }

        public void UpdatePatchHistoryStatus(string version, int status)
        {
            _DAL.UpdatePatchHistoryStatus(version, status);
        }

        public void WriteSWVersion(string paddedVersion)
        {
            File.WriteAllText(SoftwareVersionFile, paddedVersion);
        }

        public void WriteSWVersionToDB(string version)
        {
            _DAL.UpdateSWVersion_Local(version);
        }
    }
}
