/*
 * Wraps FtpWebRequest to download, upload, delete, rename, create directories, read sizes and
 * timestamps, and list directories on an FTP server. The host and credentials come from the
 * constructor or from LoadDownloaderSource. Every operation builds its URL the same way: host,
 * then the optional rootDirectory, then the caller's path. It then sends a request, reads what it
 * needs and closes what it opened. The request, response and stream fields and the busy flag are
 * shared instance state, so one instance should run one operation at a time. IsFTPBusy exposes
 * that flag, and Abort sets a flag that only Download's read loop checks.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace HOAutoUpdate2_PG
{
    public class DownloaderFTP : DownloaderBase
    {
        /// <summary>
        /// URL prefix for every request; each method appends "/" before the path, so it is expected
        /// without a trailing slash.
        /// </summary>
        private string host;
        private string user;
        private string pass;
        /// <summary>
        /// Shared by every operation and overwritten at the start of each one; a second concurrent
        /// call on the same instance would replace these before the first call closes them.
        /// </summary>
        private FtpWebRequest ftpRequest;
        private FtpWebResponse ftpResponse;
        private Stream ftpStream;
        /// <summary>
        /// True from the start of an operation until its finally block runs, whether the operation
        /// succeeded or threw.
        /// </summary>
        private bool isFTPBusy;
        /// <summary>
        /// Cleared at the start of each Download and set by Abort; no other operation reads it.
        /// </summary>
        private bool isAbortCalled;
        /// <summary>
        /// Set only when the ini file has exactly four lines; LoadDownloaderSource never clears it,
        /// so a later switch to a mirror keeps any root loaded earlier.
        /// </summary>
        private string rootDirectory;

        /// <summary>
        /// Bytes moved per read and write in Download and Upload; a 5000-byte file takes three
        /// reads of 2048, 2048 and 904 bytes.
        /// </summary>
        private int bufferSize = 2048;

        /// <summary>
        /// Leaves rootDirectory unset and does not set HostInUse, so paths go directly under
        /// hostIP; timeouts are in seconds and are multiplied by 1000 when a request is built, so
        /// 60 becomes 60000 ms.
        /// </summary>
        public DownloaderFTP(string hostIP, string userName, string password)
        {
            host = hostIP;
            user = userName;
            pass = password;
            ResponseTimeout = 60;
            ActionTimeout = 60;
        }

        /// <summary>
        /// Starts with the Mirror1 host and credentials; LoadDownloaderSource can switch the source
        /// afterwards.
        /// </summary>
        public DownloaderFTP()
        {
            LoadDownloaderSource(DownloadSource.Mirror1);
            ResponseTimeout = 60;
            ActionTimeout = 60;
        }

        #region Events

        public override event EventHandler<ProgressEventArgs> DownloadProgress;
        /// <summary>
        /// Raises the event only when at least one handler is attached, so reporting progress with
        /// no subscribers is a no-op.
        /// </summary>
        protected void OnDownloadProgress(ProgressEventArgs e)
        {
            if (DownloadProgress != null)
                DownloadProgress(this, e);
        }
        #endregion

        #region Property

        public bool IsFTPBusy { get { return isFTPBusy; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each source is tested by its own if, so a value matching none of them leaves host, user
        /// and pass unchanged.
        /// </summary>
        public override void LoadDownloaderSource(DownloadSource source)
        {
            if (source == DownloadSource.Mirror1)
            {
                host = "ftp://update1.example";
                this.HostInUse = host;
                user = "update_user1";
                pass = "<FTP_PASSWORD_1>";

            }

            if (source == DownloadSource.Mirror2)
            {
                host = "ftp://update2.example";
                this.HostInUse = host;
                user = "update_user2";
                pass = "<FTP_PASSWORD_2>";
            }

            if (source == DownloadSource.IniFile)
            {
                // The ini file is read from the application folder.
                string filename = Path.Combine(AppContext.ApplicationPath, "HOFTP.ini");
                ArrayList arrStr = new ArrayList();
                string txt = string.Empty;
                if (File.Exists(filename))
                {
                    using (StreamReader sr = new StreamReader(filename))
                    {
                        // Each line is trimmed and kept even when blank, so a blank line takes a
                        // position and shifts the host, user, password and root fields that follow
                        // it.
                        while ((txt = sr.ReadLine()) != null)
                        {
                            arrStr.Add(txt.Trim());
                        }
                    }
                    // Example: lines "H", "U", "P", "R" give host H, user U, password P and root
                    // R. With five or more lines the root is ignored. With fewer than three lines
                    // nothing changes and no message is shown.
                    if (arrStr.Count >= 3)
                    {
                        host = Convert.ToString(arrStr[0]);
                        user = Convert.ToString(arrStr[1]);
                        pass = Convert.ToString(arrStr[2]);
                        HostInUse = host;


                        if (arrStr.Count == 4)
                        {
                            rootDirectory = Convert.ToString(arrStr[3]);
                        }
                    }

                }
                else
                    Program.ShowMessage(string.Format("Required HOFTP.ini file not found in {0}", AppContext.ApplicationPath), MessageBoxIcon.Error);

            }
        }
        /// <summary>
        /// Streams the remote file into localFile, optionally raising DownloadProgress after each
        /// chunk; Abort ends the loop early and Download then returns without an exception, leaving
        /// the part already written.
        /// </summary>
        public override void Download(string remoteFile, string localFile, bool showDownloadProgress)
        {
            long remoteFileSize = 0;
            // The size is fetched by a separate request before the try; GetFileSize sets the busy
            // flag false in its own finally, so IsFTPBusy is briefly false before this method sets
            // it true again.
            if (showDownloadProgress)
                remoteFileSize = GetFileSize(remoteFile);
            try
            {
                isFTPBusy = true;
                isAbortCalled = false;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    // Example: host "H", rootDirectory "R" and remoteFile "a/f.bin" give
                    // "H/R/a/f.bin"; without a root the result is "H/a/f.bin".
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, remoteFile));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + remoteFile);
                }

                // Timeout bounds the wait for GetResponse, and ReadWriteTimeout bounds reads on
                // the data stream; both are seconds converted to milliseconds.
                ftpRequest.Timeout = this.ResponseTimeout * 1000;
                ftpRequest.ReadWriteTimeout = this.ActionTimeout * 1000;
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                // Binary mode keeps file bytes unchanged, and passive mode has the client open the
                // data connection.
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                ftpStream = ftpResponse.GetResponseStream();
                // The read timeout is applied only when the stream supports timeouts; otherwise
                // ReadWriteTimeout above is the only bound.
                if (ftpStream.CanTimeout)
                    ftpStream.ReadTimeout = this.ActionTimeout * 1000;
                // FileMode.Create makes a new file or truncates an existing one, so a failed or
                // aborted download leaves a shorter file in place of any previous content.
                FileStream localFileStream = new FileStream(localFile, FileMode.Create);

                byte[] byteBuffer = new byte[bufferSize];
                // The first read happens before the loop, and each iteration writes what is
                // already in the buffer before reading the next chunk, so a zero-byte read ends
                // the loop without an empty write.
                int bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);

                long remoteFilePrevSize = remoteFileSize;
                long localFileCurSize = 0;
                try
                {
                    while (bytesRead > 0)
                    {

                        // Checked before each write, so a chunk read just before Abort is
                        // discarded rather than written.
                        if (isAbortCalled)
                            break;

                        localFileStream.Write(byteBuffer, 0, bytesRead);
                        bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                        if (showDownloadProgress)
                        {
                            // Progress is the local file's length after the write. For a 5000-byte
                            // file the event reports 2048, 4096 and then 5000 against a total of
                            // 5000.
                            localFileCurSize = localFileStream.Length;
                            OnDownloadProgress(new ProgressEventArgs(remoteFilePrevSize, localFileCurSize, remoteFile));
                        }
                    }
                }
                catch (Exception)
                {

                    // A read or write failure is swallowed when Abort was called, since it is
                    // taken as a result of the abort; otherwise it propagates.
                    if (!isAbortCalled)
                        throw;
                }

                // The local file is closed before the network stream and the response, so its
                // contents are flushed even when the loop ended by abort.
                localFileStream.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                isFTPBusy = false;
            }
        }

        /// <summary>
        /// Sends localFile to the remote path in 2048-byte chunks; no response object is fetched,
        /// and the transfer ends when the request stream is closed.
        /// </summary>
        public override void Upload(string remoteFile, string localFile)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, remoteFile));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + remoteFile);
                }

                ftpRequest.Timeout = this.ResponseTimeout * 1000;
                ftpRequest.ReadWriteTimeout = this.ActionTimeout * 1000;
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;

                // Opening the request stream starts the upload before the local file is opened, so
                // a missing local file fails after the server connection is made.
                ftpStream = ftpRequest.GetRequestStream();
                if (ftpStream.CanTimeout)
                    ftpStream.WriteTimeout = ActionTimeout * 1000;
                // FileMode.Open throws if localFile does not exist; FileAccess.Read lets it open a
                // file that is read-only.
                FileStream localFileStream = new FileStream(localFile, FileMode.Open, FileAccess.Read);

                byte[] byteBuffer = new byte[bufferSize];
                int bytesSent = localFileStream.Read(byteBuffer, 0, bufferSize);
                try
                {
                    // Read returns 0 only at the end of the local file, so every byte is written
                    // in order, with the last chunk possibly shorter than the buffer.
                    while (bytesSent != 0)
                    {
                        ftpStream.Write(byteBuffer, 0, bytesSent);
                        bytesSent = localFileStream.Read(byteBuffer, 0, bufferSize);
                    }
                }
                catch (Exception) { throw; }

                localFileStream.Close();
                ftpStream.Close();
                ftpRequest = null;
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }
        }

        /// <summary>
        /// Removes one remote file; unlike Download and Upload, no timeouts are set here, so the
        /// request's own defaults apply.
        /// </summary>
        public override void Delete(string deleteFile)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, deleteFile));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + deleteFile);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Only the current path gets the root prefix; newFileName is sent as RenameTo exactly as
        /// given and is resolved by the server.
        /// </summary>
        public override void Rename(string currentFileNameAndPath, string newFileName)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, currentFileNameAndPath));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + currentFileNameAndPath);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.Rename;
                ftpRequest.RenameTo = newFileName;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Creates the directory named by the last path segment, built with the same host and root
        /// prefix as the other operations.
        /// </summary>
        public override void CreateDirectory(string newDirectory)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, newDirectory));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + newDirectory);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Sends the timestamp command and returns the response's LastModified value, which is the
        /// time the server reports for the file. A successful call always returns a value, never
        /// null.
        /// </summary>
        public override DateTime? GetFileCreatedDateTime(string fileName)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, fileName));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + fileName);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                DateTime lastModified = ftpResponse.LastModified;
                ftpResponse.Close();
                ftpRequest = null;
                return lastModified;
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }
        }

        /// <summary>
        /// Returns ContentLength from the size reply, which Download uses as the total for its
        /// progress events.
        /// </summary>
        public override long GetFileSize(string fileName)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, fileName));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + fileName);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                long res = ftpResponse.ContentLength;
                ftpResponse.Close();
                ftpRequest = null;
                return res;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Returns the size as text. It starts as the ContentLength value and is replaced by the
        /// response body when the stream has any content.
        /// </summary>
        public override string GetFileSize(string fileName, bool useSizeCommand)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, fileName));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + fileName);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                ftpStream = ftpResponse.GetResponseStream();

                StreamReader streamReader = new StreamReader(ftpStream);
                string res = ftpResponse.ContentLength.ToString();
                try
                {
                    // ReadToEnd consumes the whole stream, so the loop body runs at most once and
                    // res holds the full body text.
                    while (streamReader.Peek() != -1)
                    {
                        res = streamReader.ReadToEnd();
                    }
                }
                catch (Exception) { throw; }

                streamReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                return res;
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Lists entry names only. Each line is joined with "|" and then split again on that
        /// character, so a name containing "|" becomes two entries.
        /// </summary>
        public override string[] DirectoryListSimple(string directory)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, directory));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + directory);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                ftpStream = ftpResponse.GetResponseStream();

                StreamReader streamReader = new StreamReader(ftpStream);
                string res = string.Empty;
                try
                {
                    while (streamReader.Peek() != -1)
                    {
                        // Example: lines "a" and "b" build "a|b|", with a separator after every
                        // line including the last.
                        res = res + streamReader.ReadLine() + "|";
                    }
                }
                catch (Exception) { throw; }

                streamReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                try
                {
                    // Splitting "a|b|" gives "a", "b" and a trailing empty string. An empty
                    // listing gives a single empty string, so callers see one more entry than
                    // there are names.
                    string[] dirList = res.Split("|".ToCharArray());
                    return dirList;
                }
                catch (Exception) { throw; }
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Same joining and splitting as DirectoryListSimple, but each entry is a full server
        /// listing line whose format the server decides, followed by the same trailing empty entry.
        /// </summary>
        public override string[] DirectoryListDetailed(string directory)
        {
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, directory));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + directory);
                }

                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                ftpStream = ftpResponse.GetResponseStream();

                StreamReader streamReader = new StreamReader(ftpStream);
                string res = string.Empty;
                try
                {
                    while (streamReader.Peek() != -1)
                    {
                        res = res + streamReader.ReadLine() + "|";
                    }
                }
                catch (Exception) { throw; }

                streamReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                try
                {
                    string[] dirList = res.Split("|".ToCharArray());
                    return dirList;
                }
                catch (Exception) { throw; }
            }
            catch (Exception) { throw; }
            finally
            {
                isFTPBusy = false;
            }

        }

        /// <summary>
        /// Unlike DirectoryListSimple, this splits on CRLF and drops empty entries, so there is no
        /// trailing empty string. It leaves UseBinary, UsePassive and KeepAlive at FtpWebRequest's
        /// defaults and uses a local response instead of the shared fields.
        /// </summary>
        public override string[] GetFileList(string directory)
        {
            string[] fileList = null;
            try
            {
                isFTPBusy = true;
                //Use the root directory if specified
                // Root directory is used for redirecting application to a different server root path

                if (!String.IsNullOrEmpty(rootDirectory))
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(string.Format(host + "/{0}/{1}", rootDirectory, directory));
                }
                else
                {
                    ftpRequest = (FtpWebRequest)FtpWebRequest.Create(host + "/" + directory);
                }

                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                ftpRequest.Timeout = this.ResponseTimeout * 1000;
                ftpRequest.ReadWriteTimeout = this.ActionTimeout * 1000;

                FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                // A listing whose lines end with a bare LF is not split here and comes back as one
                // entry.
                fileList = sr.ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                sr.Close();
                response.Close();
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                isFTPBusy = false;
            }
            return fileList;
        }

        /// <summary>
        /// Only Download observes the flag, at the top of its read loop; a call in progress
        /// elsewhere runs to completion.
        /// </summary>
        public override void Abort()
        {
            // There is not way to cancel a downloaded being used by FtpWebRequest/Response. The only way to do is by
            // braking out of the receiving data loop.
            isAbortCalled = true;
        }
        #endregion

    }
}
