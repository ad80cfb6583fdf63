/*
 * Fetches files from one base URL with HttpWebRequest. CreateRequest builds each request with the
 * timeouts and, when a user name is set, the credentials. Download streams a GET response into a
 * local file, and GetFileSize reads the length of a HEAD response. Abort only sets a flag that the
 * download loop checks.
 */
using System;
using System.IO;
using System.Net;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Downloads files over HTTP(S) from a base URL. Remote paths may use backslashes, as the
    /// update list paths do; they are turned into URL segments.
    /// </summary>
    public class DownloaderHTTP : DownloaderBase
    {
        private string baseUrl;
        private string user;
        private string pass;
        private bool isAbortCalled;

        private int bufferSize = 8192;

        public DownloaderHTTP(string baseUrl, string userName, string password)
        {
            this.baseUrl = baseUrl;
            user = userName;
            pass = password;
            HostInUse = baseUrl;
            ResponseTimeout = 60;
            ActionTimeout = 60;
        }

        public override event EventHandler<ProgressEventArgs> DownloadProgress;

        public override void Download(string remoteFile, string localFile, bool showDownloadProgress = false)
        {
            // Clears any earlier Abort so the flag applies to this download only; an Abort made
            // before this line is lost.
            isAbortCalled = false;
            HttpWebRequest request = CreateRequest(remoteFile, WebRequestMethods.Http.Get);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (FileStream localFileStream = new FileStream(localFile, FileMode.Create))
            {
                if (responseStream.CanTimeout)
                    responseStream.ReadTimeout = ActionTimeout * 1000;
                byte[] byteBuffer = new byte[bufferSize];
                int bytesRead;
                // The flag is checked before each read of at most 8192 bytes, so the loop stops
                // after the current chunk and leaves a partial file, since FileMode.Create has
                // already truncated any old one.
                while (!isAbortCalled && (bytesRead = responseStream.Read(byteBuffer, 0, bufferSize)) > 0)
                {
                    localFileStream.Write(byteBuffer, 0, bytesRead);
                    // Reports the bytes written so far against ContentLength, which is -1 when the
                    // server sends no length.
                    if (showDownloadProgress && DownloadProgress != null)
                        DownloadProgress(this, new ProgressEventArgs(response.ContentLength, localFileStream.Length, remoteFile));
                }
            }
        }

        public override long GetFileSize(string fileName)
        {
            using (HttpWebResponse response = (HttpWebResponse)CreateRequest(fileName, WebRequestMethods.Http.Head).GetResponse())
            {
                return response.ContentLength;
            }
        }

        public override void Abort()
        {
            isAbortCalled = true;
        }

        private HttpWebRequest CreateRequest(string remoteFile, string method)
        {
            // For a base URL ending in a slash, remote Updates\v2\a.zip becomes Updates/v2/a.zip
            // appended after that slash; trimming the leading slash keeps the path relative, since
            // /Updates/v2/a.zip would replace the base's whole path.
            Uri uri = new Uri(new Uri(baseUrl), remoteFile.Replace('\\', '/').TrimStart('/'));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            // Timeouts are held in seconds, so the default of 60 becomes 60000 ms.
            request.Timeout = ResponseTimeout * 1000;
            request.ReadWriteTimeout = ActionTimeout * 1000;
            if (!string.IsNullOrEmpty(user))
                request.Credentials = new NetworkCredential(user, pass);
            return request;
        }
    }
}
