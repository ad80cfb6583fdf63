using System.Data;
using System.Windows.Forms;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Lists the users and applications connected to the database. Retry checks again; Abort, or
    /// closing the dialog, stops the update.
    /// </summary>
    public partial class DisplayConnectedUser : Form
    {
        public DisplayConnectedUser(DataTable connectedUsers)
        {
            InitializeComponent();
            this.gridConnectedUsers.DataSource = connectedUsers;
        }
    }
}
