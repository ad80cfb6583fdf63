namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// The outcome of one prerequisite check for a target version.
    /// </summary>
    public class CheckResult
    {
        public string Version { get; set; }
        /// <summary>
        /// 0 when the check failed, 1 when it passed (PrerequisiteChecker.Status).
        /// </summary>
        public int Status { get; set; }
        public string StatusDisplay { get; set; }
        public string ReqCode { get; set; }
        public string Requirement { get; set; }
        public string Detail { get; set; }
        public bool ShowButton { get; set; }
        public string KBurl { get; set; }
    }
}
