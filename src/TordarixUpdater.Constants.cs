/*
 * Adds to the updater form its own version number and two private enums whose members carry fixed
 * integer values.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Microsoft.Win32;
using System.IO.Compression;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Management;
using System.ServiceProcess;
using System.ServiceModel;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Win32.TaskScheduler;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Web.Administration;
using Microsoft.Practices.EnterpriseLibrary.Data;




#region Using directives

using UpdateCkeck = HOAutoUpdate2_PG.AutoUpdateCollection.UpdateListRow;

#endregion

namespace HOAutoUpdate2_PG
{
    public partial class TordarixUpdater : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// A decimal holds 76.0 exactly, and decimal equality treats 76.0m and 76m as the same
        /// value.
        /// </summary>
        private static readonly decimal AUTO_UPDATE_VERSION = 76.0m;

        #region enums declaration 

        /// <summary>
        /// Two members with values 0 and 1.
        /// </summary>
        private enum CopyFolderCaller
        {
            ThirdPartyFilesUpdate = 0,
            SoftwareUpdate = 1
        }

        /// <summary>
        /// Eight members numbered 0 to 7; the explicit values keep each number unchanged when
        /// members are reordered or cast to and from int.
        /// </summary>
        private enum DownloadCaller
        {
            DatabaseUpdate = 0,
            SoftwareList = 1,
            SoftwareUpdate = 2,
            ThirdPartyList = 3,
            ThirdPartyLoose = 4,
            ThirdPartyFull = 5,
            BlockList = 6,
            WhiteList = 7
        }

        #endregion

    }
}
