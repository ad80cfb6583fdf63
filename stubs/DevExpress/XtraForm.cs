// Stand-in for DevExpress: written for this project; holds only the members HOAutoUpdate2_PG
// calls. It draws no skins: the calls keep what they are given.

using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A plain Windows Forms form.
    /// </summary>
    public class XtraForm : Form
    {
    }
}
