/*
 * Works out which POS version the update will enforce and lets the user confirm it, with buffer
 * days and remarks. The constructor takes the highest version that the POS list pairs with the
 * given CP and shows it unpadded beside the last enforced one. Ticking the acknowledgement enables
 * OK only when a version was found. OK packs the version, days and remarks into
 * versionEnforcementDet and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using HOAutoUpdate2_PG.HOPatch;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Asks the user to acknowledge the POS version that the HO update will enforce on the live
    /// sync stores: the highest POS version compatible with the CP being updated to, read from the
    /// POS update list. OK is possible only once the acknowledgement is ticked.
    /// </summary>
    public partial class VersionEnforcementAckForm : Form
    {
        /// <summary>
        /// This form sets it only in btnOK_Click, so it stays null when the dialog is left any
        /// other way.
        /// </summary>
        public VersionEnforcementDet versionEnforcementDet;

        private string _compatibleVersion;

        public VersionEnforcementAckForm(string latestCP, string posLstPath, string currentRemarks, int bufferDays, Dictionary<string, string> lastEnforcedVersionDet)
        {
            InitializeComponent();
            _compatibleVersion = GetMaxCompatibleVersion(latestCP, posLstPath);

            lblEnforcedVersion.Text = string.IsNullOrEmpty(_compatibleVersion) ? "No compatible POS version found" : GetUnpaddedVersion(_compatibleVersion);
            if (lastEnforcedVersionDet.ContainsKey("LastSetVersion"))
            {
                lblLastEnforced.Text = GetUnpaddedVersion(lastEnforcedVersionDet["LastSetVersion"]) + " (enforced on " + lastEnforcedVersionDet["VersionEnforcedAt"] + ")";
            }
            txtRemarks.Text = currentRemarks;
            // NumericUpDown.Value throws outside Minimum..Maximum, so the value is clamped first;
            // with a range of 1 to 30, 45 becomes 30 and 0 becomes 1.
            nudBufferDays.Value = Math.Min(Math.Max(bufferDays, nudBufferDays.Minimum), nudBufferDays.Maximum);
        }

        /// <summary>
        /// Turns a padded version such as "012008000" into "12.8.0".
        /// </summary>
        public string GetUnpaddedVersion(string version)
        {
            if (string.IsNullOrEmpty(version) || version.Length < 9)
            {
                return version;
            }
            // Each three-digit group is parsed as an int, which drops its leading zeros:
            // 012|008|000 gives 12.8.0. Characters past the ninth are ignored.
            return int.Parse(version.Substring(0, 3)) + "." + int.Parse(version.Substring(3, 3)) + "." + int.Parse(version.Substring(6, 3));
        }

        private static string GetMaxCompatibleVersion(string latestCP, string posLstPath)
        {
            string maxVersion = null;
            foreach (string line in File.ReadAllLines(posLstPath))
            {
                string[] fields = line.Split(',');
                // CompareOrdinal orders padded versions correctly because every group has the same
                // width. Any string ranks above null, so the first match is always taken. Lines
                // without a second field are skipped.
                if (fields.Length > 1 && fields[1] == latestCP && string.CompareOrdinal(fields[0], maxVersion) > 0)
                {
                    maxVersion = fields[0];
                }
            }
            return maxVersion;
        }

        private void chkAcknowledge_CheckedChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = chkAcknowledge.Checked && !string.IsNullOrEmpty(_compatibleVersion);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            versionEnforcementDet = new VersionEnforcementDet
            {
                EnforcedVersion = _compatibleVersion,
                EnforcedDurationInDays = Convert.ToInt32(nudBufferDays.Value),
                VersionEnforcementRemarks = txtRemarks.Text
            };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
