/*
 * Holds license settings in get/set properties backed by private fields, and fills some of them
 * from an encrypted text by way of Read. Read passes the text to HOAutoUpdateDataAccess.Decrypt,
 * splits the result into ';'-separated key=value pairs, and stores the values of five recognised
 * keys in upper case. Every other property keeps its constructor default until a caller sets it.
 * Read does not reset any field first, so calling it twice on one instance merges the two results,
 * with later values replacing earlier ones. ConvertStringToInt is a separate helper that turns
 * text into an int and falls back to 0.
 */
using System;

namespace HOAutoUpdate2_PG
{
    public class LicenseReader
    {
        /// <summary>
        /// Outcome codes for license handling; Read in this class only ever returns StatusOk or
        /// FileInvalid.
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

        /// <summary>
        /// Of the fields below, Read writes only mProductSerial, mMachineID, mProductName,
        /// mLicenseType and mProductModule.
        /// </summary>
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
        /// Starts every string field as "" rather than null, so a getter can be used before or
        /// without Read. Every int field starts at 0, except mNFS_Demomode, which starts at 1.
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

        /// <summary>
        /// The setters here and below store the given value without checking it, so a caller can
        /// put null into a string property after construction.
        /// </summary>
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
        /// <summary>
        /// The module and NFS properties from here on are never touched by Read and keep their
        /// constructor values unless a caller assigns them.
        /// </summary>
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

        /// <summary>
        /// The value is the encrypted license text, and the decrypted form is expected to look like
        /// "SerialNumber=ab12;Key=x9;". The result code is the only error signal, because Read
        /// catches every exception itself.
        /// </summary>
        public LicenseReader.ErrCode Read(string value)
        {
            string errMsg = String.Empty;

            try
            {
                // Splitting "SerialNumber=ab12;Key=x9;" on ';' yields three entries, and the last
                // one is empty because of the trailing ';'.
                string[] sa = DBManager.HOAutoUpdateDataAccess.Decrypt(value).Split(new char[] { ';' });

                foreach (string s in sa)
                {
                    // Skips empty entries, such as those from a trailing or doubled ';'. An entry
                    // made only of spaces is not skipped; it trims to "", has no second part, and
                    // ends in FileInvalid.
                    if (!String.IsNullOrEmpty(s))
                    {
                        // Trims the whole entry before splitting, so " Key = x9 " becomes "Key "
                        // and " x9". The key and value are trimmed again when they are used.
                        string[] sx = s.Trim().Split(new char[] { '=' });

                        string myKey = sx[0];
                        // An entry without '=' produces a one-element array, so this index throws
                        // and Read returns FileInvalid. With more than one '=', only the text
                        // between the first two is kept, so "Key=a=b" stores "A".
                        string myValue = sx[1];


                        // Keys are matched regardless of case and surrounding spaces, and unknown
                        // keys are ignored. If a key appears twice, the later value overwrites the
                        // earlier one.
                        switch (myKey.Trim().ToUpper())
                        {
                            // Each recognised value is trimmed and upper-cased with the current
                            // culture before it is stored, so "ab12" is kept as "AB12".
                            case "SERIALNUMBER":
                                this.mProductSerial = myValue.Trim().ToUpper();
                                break;

                            // The value of KEY is stored in mMachineID, which the MachineID
                            // property exposes.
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
                // StatusOk is returned even when none of the five keys was present, and in that
                // case the fields keep their previous values.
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
        /// Uses Int32.TryParse with its default integer style, so leading or trailing spaces and a
        /// leading sign are accepted. For example, " 7 " gives 7 and "-3" gives -3. Null, empty,
        /// decimal or out-of-range input gives 0, so "4.5" and "3000000000" both return 0, and a
        /// caller cannot tell a failed parse from "0".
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
}
