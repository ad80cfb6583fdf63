using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartShowsVersionsSerialAndMirror()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                Assert.Equal("12.8.0", Harness.Get<Label>(form, "lblCurrentDBVersion").Text);
                Assert.Equal("12.8.0", Harness.Get<Label>(form, "lblCurrentSWVersion").Text);
                Assert.Equal("HO-0001", Harness.Get<Label>(form, "lblSwSerial").Text);
                Assert.Equal("ftp://127.0.0.1:2121", Harness.Get<Label>(form, "lblCurrentFTPHostInUse").Text);
            }
        }
    }
}
