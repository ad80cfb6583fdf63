namespace HOAutoUpdate2_PG.HOPatch
{
    /// <summary>
    /// The POS version that an HO update enforces on the live sync stores.
    /// </summary>
    public class VersionEnforcementDet
    {
        public string EnforcedVersion { get; set; }

        public int EnforcedDurationInDays { get; set; }

        private string versionEnforcementRemarks = "";

        public string VersionEnforcementRemarks
        {
            get { return versionEnforcementRemarks; }
            set { versionEnforcementRemarks = value ?? ""; }
        }
    }
}
