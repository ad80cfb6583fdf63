/*
 * Holds one license feature entry as four plain string properties, each backed by a private field
 * with no validation or conversion.
 */
namespace HOAutoUpdate2_PG.DBManager
{
    public class ActiveLicenseInfo
    {
        #region variables
        private string featureCode;
        private string featureDisplay;
        /// <summary>
        /// Kept as text, so no date parsing or format check happens here; callers must interpret
        /// it.
        /// </summary>
        private string expiryDate;
        /// <summary>
        /// Also a string rather than a number, so any arithmetic needs parsing first.
        /// </summary>
        private string count;
        #endregion variables

        #region properties
        public string FeatureCode
        {
            get { return featureCode; }
            set { featureCode = value; }
        }
        public string FeatureDisplay
        {
            get { return featureDisplay; }
            set { featureDisplay = value; }
        }
        public string ExpiryDate
        {
            get { return expiryDate; }
            set { expiryDate = value; }
        }
        public string Count
        {
            get { return count; }
            set { count = value; }
        }
        #endregion Properties
    }
}
