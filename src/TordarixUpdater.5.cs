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
        private static readonly decimal AUTO_UPDATE_VERSION = 76.0m;

        #region enums declaration 

        private enum CopyFolderCaller
        {
            ThirdPartyFilesUpdate = 0,
            SoftwareUpdate = 1
        }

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

    public class LicenseReader
    {
        /// <summary>
        /// IncorrectPwd and MemHaspError share the value 4. A switch cannot list both as separate
        /// cases, and converting 4 back to a name gives only one of them.
        /// </summary>
        public enum ErrCode : int
        {
            StatusOk = 0,
            FileNotFound = 1,
            FileInvalid = 2,
            NoHasp = 3,
            IncorrectPwd = 4,
            MemHaspError = 4,
            LicenseExpired = 5,
            InvalidMemoryID = 6,
            NotTimeDongle = 7
        }

        private string mProductSerial;
        private string mMachineID;
        private string mProductName;
        private string mLicenseType;
        private string mLicenseDOC;
        private string mDemoPeriod;
        private int mMaxUser;
        private string mLockDate;
        private string mProductModule;
        private int mAdmin;
        private int mInv;
        private int mProc;
        private int mSnD;
        private int mAnalytics;
        private int mRetail;
        private int mFinance;
        private int mProduction;
        private int mNFS_Demomode;
        private int mNFS_GSM_Accounts;
        private int mNFS_Users;
        private int mNFS_SMPP_Accounts;
        private int mNFS_EMAIL_Accounts;
        private int mNFS_Agents;
        private int mNFS_Jobs;
        private int mNFS_SMS_Limit;
        private int mNFS_Mail_Limit;
        private int mNFS_SMS_Task_Limit;
        private int mNFS_Mail_Task_Limit;

        /// <summary>
        /// All string fields start empty and all counts start at 0. The one exception is
        /// NFS_Demomode, which starts at 1.
        /// </summary>
        public LicenseReader()
        {
            mProductSerial = "";
            mMachineID = "";
            mProductName = "";
            mLicenseType = "";
            mLicenseDOC = "";
            mDemoPeriod = "";
            mMaxUser = 0;
            mLockDate = "";
            mProductModule = "";

            mAdmin = 0;
            mInv = 0;
            mProc = 0;
            mSnD = 0;
            mAnalytics = 0;
            mRetail = 0;
            mFinance = 0;
            mProduction = 0;
            mNFS_Demomode = 1;
            mNFS_GSM_Accounts = 0;
            mNFS_Users = 0;
            mNFS_SMPP_Accounts = 0;
            mNFS_EMAIL_Accounts = 0;
            mNFS_Agents = 0;
            mNFS_Jobs = 0;
            mNFS_SMS_Limit = 0;
            mNFS_Mail_Limit = 0;
            mNFS_SMS_Task_Limit = 0;
            mNFS_Mail_Task_Limit = 0;
        }

        public string ProductSerial
        {
            get
            {
                return mProductSerial;
            }
            set
            {
                mProductSerial = value;
            }
        }

        public string MachineID
        {
            get
            {
                return mMachineID;
            }
            set
            {
                mMachineID = value;
            }
        }

        public string ProductName
        {
            get
            {
                return mProductName;
            }
            set
            {
                mProductName = value;
            }
        }

        public string LicenseType
        {
            get
            {
                return mLicenseType;
            }
            set
            {
                mLicenseType = value;
            }
        }

        public string LicenseDOC
        {
            get
            {
                return mLicenseDOC;
            }
            set
            {
                mLicenseDOC = value;
            }
        }

        public string DemoPeriod
        {
            get
            {
                return mDemoPeriod;
            }
            set
            {
                mDemoPeriod = value;
            }
        }

        public int MaxUser
        {
            get
            {
                return mMaxUser;
            }
            set
            {
                mMaxUser = value;
            }
        }

        public string LockDate
        {
            get
            {
                return mLockDate;
            }
            set
            {
                mLockDate = value;
            }
        }

        public string ProductModule
        {
            get
            {
                return mProductModule;
            }
            set
            {
                mProductModule = value;
            }
        }
        public int ModuleAdmin
        {
            get
            {
                return mAdmin;
            }
            set
            {
                mAdmin = value;
            }
        }

        public int ModuleInv
        {
            get
            {
                return mInv;
            }
            set
            {
                mInv = value;
            }
        }

        public int ModuleProc
        {
            get
            {
                return mProc;
            }
            set
            {
                mProc = value;
            }
        }

        public int ModuleSnD
        {
            get
            {
                return mSnD;
            }
            set
            {
                mSnD = value;
            }
        }

        public int ModuleAnalytics
        {
            get
            {
                return mAnalytics;
            }
            set
            {
                mAnalytics = value;
            }
        }

        public int ModuleRetail
        {
            get
            {
                return mRetail;
            }
            set
            {
                mRetail = value;
            }
        }

        public int ModuleFinance
        {
            get
            {
                return mFinance;
            }
            set
            {
                mFinance = value;
            }
        }

        public int ModuleProduction
        {
            get
            {
                return mProduction;
            }
            set
            {
                mProduction = value;
            }
        }

        public int NFS_Demomode
        {
            get
            {
                return mNFS_Demomode;
            }
            set
            {
                mNFS_Demomode = value;
            }
        }

        public int NFS_GSM_Accounts
        {
            get
            {
                return mNFS_GSM_Accounts;
            }
            set
            {
                mNFS_GSM_Accounts = value;
            }
        }

        public int NFS_Users
        {
            get
            {
                return mNFS_Users;
            }
            set
            {
                mNFS_Users = value;
            }
        }

        public int NFS_SMPP_Accounts
        {
            get
            {
                return mNFS_SMPP_Accounts;
            }
            set
            {
                mNFS_SMPP_Accounts = value;
            }
        }

        public int NFS_EMAIL_Accounts
        {
            get
            {
                return mNFS_EMAIL_Accounts;
            }
            set
            {
                mNFS_EMAIL_Accounts = value;
            }
        }

        public int NFS_Agents
        {
            get
            {
                return mNFS_Agents;
            }
            set
            {
                mNFS_Agents = value;
            }
        }

        public int NFS_Jobs
        {
            get
            {
                return mNFS_Jobs;
            }
            set
            {
                mNFS_Jobs = value;
            }
        }

        public int NFS_DemoSMSLimit
        {
            get
            {
                return mNFS_SMS_Limit;
            }
            set
            {
                mNFS_SMS_Limit = value;
            }
        }

        public int NFS_Mail_Limit
        {
            get
            {
                return mNFS_Mail_Limit;
            }
            set
            {
                mNFS_Mail_Limit = value;
            }
        }

        public int NFS_SMSTaskLimit
        {
            get
            {
                return mNFS_SMS_Task_Limit;
            }
            set
            {
                mNFS_SMS_Task_Limit = value;
            }
        }

        public int NFS_Mail_Task_Limit
        {
            get
            {
                return mNFS_Mail_Task_Limit;
            }
            set
            {
                mNFS_Mail_Task_Limit = value;
            }
        }

        public LicenseReader.ErrCode Read(string value)
        {
            string errMsg = String.Empty;

            try
            {
                // The decrypted text is expected to hold ';'-separated "key=value" pairs, for
                // example "SerialNumber=ab12;Key=xy". Empty segments, such as one after a trailing
                // ';', are skipped.
                string[] sa = DBManager.HOAutoUpdateDataAccess.Decrypt(value).Split(new char[] { ';' });

                foreach (string s in sa)
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        // A segment with no '=' has no sx[1]. The resulting
                        // IndexOutOfRangeException is caught below and reported as FileInvalid.
                        // Any text after a second '=' is dropped, because only sx[1] is used.
                        string[] sx = s.Trim().Split(new char[] { '=' });

                        string myKey = sx[0];
                        string myValue = sx[1];


                        // Keys are matched without regard to case or surrounding spaces. Unknown
                        // keys are ignored. If a key appears twice, the later value wins. All
                        // stored values are trimmed and upper-cased.
                        switch (myKey.Trim().ToUpper())
                        {
                            case "SERIALNUMBER":
                                this.mProductSerial = myValue.Trim().ToUpper();
                                break;

                            case "KEY":
                                this.mMachineID = myValue.Trim().ToUpper();
                                break;

                            case "PRODUCTNAME":
                                this.mProductName = myValue.Trim().ToUpper();
                                break;

                            case "LICENSETYPE":
                                this.mLicenseType = myValue.Trim().ToUpper();
                                break;

                            case "PRODUCTMODULE":
                                this.mProductModule = myValue.Trim().ToUpper();
                                break;
                        }
                    }

                }
                // StatusOk means only that the text could be decrypted and split. Keys that are
                // missing keep the empty defaults set in the constructor.
                return ErrCode.StatusOk;
            }

            catch (Exception exc)
            {
                // Any failure, including one from HOAutoUpdateDataAccess.Decrypt, is reported as FileInvalid.
                // Fields set before the failure keep their new values.
                return ErrCode.FileInvalid;
            }
        }

        /// <summary>
        /// Returns 0 both for text that cannot be parsed as an int and for null, so a real 0 cannot
        /// be told apart from bad input.
        /// </summary>
        public int ConvertStringToInt(string value)
        {
            int intValue = 0;
            if (Int32.TryParse(value, out int result))
            {
                intValue = result;
            }

            return intValue;
        }
    }

    public static class Logger
    {
        #region Public Fields

        public static string LogFileName
        {
            get { return _fileName; }
        }

        public static string LogFilePath
        {
            get { return _filePath; }
        }

        public static int IndentLevel
        {
            get { return _indentLevel; }
            set { _indentLevel = value; }
        }

        // File size limit is 1MB
        private const long FILE_SIZE_LIMIT = 1048576;

        #endregion Public Fields

        #region Instantiaion of required variables

        static Logger()
        {
            // Part numbering starts at 1 for each run.
            _sequence = 1;
            // The start-up timestamp, to the second, makes each run's file name unique. Two runs
            // started in the same second would share a file, because the writer appends.
            _fileName = AppContext.ApplicationLogFileName + "_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".log";

            // The static constructor throws when no log path is set. The first use of any Logger
            // member then fails with TypeInitializationException, and Logger stays unusable for
            // the rest of the process.
            if (!String.IsNullOrEmpty(AppContext.ApplicationLogPath))
            {
                if (!Directory.Exists(AppContext.ApplicationLogPath))
                {
                    Directory.CreateDirectory(AppContext.ApplicationLogPath);
                }
                _filePath = Path.Combine(AppContext.ApplicationLogPath, _fileName);
            }
            else
            {
                throw new Exception("Application log path is not defined in Program.cs. Please define the same first.");
            }

            // Writes are allowed only while this is greater than 0.
            _currentLogLevel = 1;
        }

        #endregion Instantiaion of required variables

        #region Logging methods

        public static void LogToFile(string text)
        {
            logLevel = 0;

            // logLevel is reset to 0 on every call, and _currentLogLevel is 1 from the static
            // constructor. CheckFileSize always returns true, so the main effect of this condition
            // is the size check and split it performs.
            if ((_currentLogLevel > 0) &&
                (_currentLogLevel >= logLevel) && CheckFileSize())
            {

                try
                {
                    using (StreamWriter sw = new StreamWriter(_filePath, true))
                    {
                        // Blank or whitespace-only text is written as-is, without a timestamp or
                        // indent.
                        if (text.Trim().Length == 0)
                        {
                            sw.WriteLine(text);
                        }
                        else
                        {
                            sw.WriteLine(FormatText(text, _indentLevel));
                        }
                    }
                }
                catch (IOException e)
                {
                    string errMessage = String.Format("Error while writing to application log...\n\n{0}\n\n{1}", e.Message, e.StackTrace);
                }
            }
        }

        public static void LogSeparator()
        {
            // The separator is 75 dashes. It goes through LogToFile, so it gets a timestamp like
            // any other line.
            LogToFile(new String('-', 75));
        }

        public static void LogError(Exception ex)
        {
            // A negative indent would make the space count negative and the string constructor
            // would throw. The value is clamped here and stored, so it also stays at zero for
            // later calls.
            if (_indentLevel < 0)
            {
                _indentLevel = 0;
            }

            string indent = new string(' ', _indentLevel * 4);

            string timestamp = DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt> ") + indent;

            string _value;

            // Each line of the stack trace gets the same timestamp and indent prefix as the first
            // line, so the trace lines up with the other log entries.
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                _value = timestamp + ex.StackTrace.Replace(Environment.NewLine, (Environment.NewLine + timestamp));
            }
            else
            {
                _value = timestamp;
            }

            string rootExceptionMessage = ex.GetBaseException().Message;
            string exceptionMessage = ex.Message;

            LogSeparator();
            LogToFile("ERROR: ");
            LogSeparator();

            string iExceptionType = "";
            if (ex.InnerException != null)
            {
                iExceptionType = ex.InnerException.GetType().ToString();
            }

            string bExceptionType = "";
            if (ex.GetBaseException() != null)
            {
                bExceptionType = ex.GetBaseException().GetType().ToString();
            }

            LogToFile("Message: " + exceptionMessage);

            if (ex.InnerException != null)
            {
                LogToFile("INNER Exception Type: " + iExceptionType);
                LogToFile("INNER Exception Message: " + ex.InnerException.Message);
            }

            if (ex.GetBaseException() != null)
            {
                LogToFile("BASE Exception Type: " + bExceptionType);
                LogToFile("BASE Exception Message: " + ex.GetBaseException().Message);
            }

            // For an exception with no inner exception, GetBaseException returns the exception
            // itself. In that case the two messages are equal, and the root message is not written
            // a second time.
            if (rootExceptionMessage != exceptionMessage)
            {
                LogToFile("Root exception message: " + rootExceptionMessage);
            }

            LogToFile("Source: " + ex.Source);
            LogToFile("Target Site: " + (ex.TargetSite != null ? ex.TargetSite.ToString() : String.Empty));

            LogToFile("Stack Trace: ");
            LogToFile(_value);

            LogSeparator();

            //rename file because, you need to see the "Error" word in the name of the file...
            if (!_filePath.Contains("_Error"))
            {
                string _withoutExt = Path.GetFileNameWithoutExtension(_filePath);
                string _newFilePath = Path.Combine(Path.GetDirectoryName(_filePath), _withoutExt + "_Error.log");

                if (!File.Exists(_newFilePath))
                {
                    File.Move(_filePath, _newFilePath);
                }

                // _filePath is switched even when the move was skipped, so all later writes go to
                // the "_Error" name.
                _filePath = _newFilePath;
            }
        }
        #endregion

        #region local utility functions

        /// <summary>
        /// The timestamp uses a 12-hour clock with AM/PM, and each indent level adds four spaces.
        /// Indent levels of 0 or below add none.
        /// </summary>
        private static string FormatText(string text, int indentLevel)
        {
            string fullText = "";

            if (indentLevel > 0)
            {
                fullText = new String(' ', indentLevel * 4);
            }

            fullText += text;

            return DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt> ") + fullText;
        }

        private static bool CheckFileSize()
        {
            if (!File.Exists(_filePath))
            {
                return true;
            }

            FileInfo _fi = new FileInfo(_filePath);

            // When the active file passes 1,048,576 bytes it is moved aside as
            // "<name>_PART<n>.log" and a fresh timestamped file becomes active. The check runs
            // before each write, so one line can take a file past the limit; the split happens on
            // the next write.
            if (_fi.Length > FILE_SIZE_LIMIT)
            {
                // Split the file and create new active file
                string _part = Path.Combine(Path.GetDirectoryName(_filePath), Path.GetFileNameWithoutExtension(_filePath) + "_PART" + (_sequence++).ToString() + ".log");

                _fi.MoveTo(_part);

                // The new name comes from the application log name and the current time, so it no
                // longer carries "_Error". The next LogError call will therefore rename this new
                // file as well.
                _fileName = AppContext.ApplicationLogFileName + "_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".log";
                _filePath = Path.Combine(AppContext.ApplicationLogPath, _fileName);
            }

            return true;
        }

        #endregion local utility functions

        #region Local Fields

        private static string _fileName;
        private static string _filePath;
        private static int _indentLevel;
        private static int _currentLogLevel;

        private static int logLevel;
        private static int _sequence;

        #endregion Local Fields
    }


}
