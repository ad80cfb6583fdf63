namespace HOAutoUpdate2_PG.Properties
{
    /// <summary>
    /// Reads the strings of Resource.resx, embedded as HOAutoUpdate2_PG.Properties.Resource.resources.
    /// </summary>
    internal class Resource
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("HOAutoUpdate2_PG.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Trigger-function template that writes every column of the row to the audit table.
        /// </summary>
        internal static string AuditTriggerTemplateAllColumnNew_PG
        {
            get { return ResourceManager.GetString("AuditTriggerTemplateAllColumnNew_PG"); }
        }

        /// <summary>
        /// Trigger-function template that replaces the audit row of the same key and transaction
        /// with the audited columns and the header key.
        /// </summary>
        internal static string AudittriggerTemplateAllColumnsDeleteInsertNew_PG
        {
            get { return ResourceManager.GetString("AudittriggerTemplateAllColumnsDeleteInsertNew_PG"); }
        }
    }
}
