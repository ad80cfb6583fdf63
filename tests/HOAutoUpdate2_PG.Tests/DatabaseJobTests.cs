using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HOAutoUpdate2_PG.DBManager;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class DatabaseJobTests
    {
        [Fact]
        public void WithTheAuditActiveTheSyncCreatesTheAuditTableAndItsTrigger()
        {
            Harness.Init();
            Harness.Psql("-f " + Path.Combine(Harness.RepoDir, "src", "Database", "Audit_Enable_Sample.sql"));

            new HOAutoUpdateDataAccess().SyncNewAuditTablesWithBaseTables();

            Assert.Equal("1", Harness.Scalar("SELECT COUNT(*) FROM pg_trigger WHERE tgname = 't_demo_item_aud2'"));
            Harness.Psql("-c \"UPDATE main.demo_item SET price = 12\"");
            Assert.Equal("1", Harness.Scalar("SELECT COUNT(*) FROM main.aud2_demo_item"));
        }

        [Fact]
        public void UpdatingToANewCPWithLiveSyncStoresEnforcesTheAcknowledgedPOSVersion()
        {
            Harness.Init();
            Harness.Psql("-c \"UPDATE ADMSITE SET DATASYNCMODE = 'A'\"");
            using (var dialogs = new Dialogs((f, text) =>
            {
                if (f is VersionEnforcementAckForm)
                {
                    Harness.Get<CheckBox>(f, "chkAcknowledge").Checked = true;
                    Harness.Call(f, "btnOK_Click", f, EventArgs.Empty);
                    return DialogResult.OK;
                }
                return f is PrerequsiteCheckDetails ? DialogResult.Cancel : DialogResult.OK;
            }))
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                Harness.Call(form, "MarkUpdatesUpto", "012011000");
                Harness.Call(form, "btnDownloadAndApplyDBUpdates_Click", form, EventArgs.Empty);

                Assert.Contains("Do you want to set version 12.11.0 for all active live sync GPOS systems?", dialogs.All);
            }
            Assert.Equal("12.11.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
            Assert.Equal("012011000", Harness.Scalar("SELECT ENFORCEDVERSION FROM Gateway.Packdef"));
            Assert.Equal("1", Harness.Scalar("SELECT COUNT(*) FROM Gateway.VersionEnforcementHistory WHERE ENFORCEDVERSION = '012011000'"));
        }
    }
}
