/*
 * Declares what every mirror downloader must provide: downloading a file, reading its size,
 * aborting, reporting progress, a host name and two timeouts. Every other operation defaults to
 * throwing NotSupportedException unless a subclass overrides it. Callers therefore have to know
 * which downloader they hold before calling those operations; the HTTP downloader overrides none
 * of them. ProgressEventArgs carries one progress report.
 */
using System;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Common surface of the update mirror downloaders. Timeouts are in seconds.
    /// </summary>
    public abstract class DownloaderBase
    {
        public int ResponseTimeout { get; set; }

        public int ActionTimeout { get; set; }

        public string HostInUse { get; set; }

        public abstract event EventHandler<ProgressEventArgs> DownloadProgress;

        public abstract void Download(string remoteFile, string localFile, bool showDownloadProgress = false);

        public abstract long GetFileSize(string fileName);

        public abstract void Abort();

        #region Members only some downloaders support

        /// <summary>
        /// Each member in this region throws NotSupportedException unless overridden, so calling
        /// one on a downloader that lacks it fails at run time rather than at compile time.
        /// </summary>
        public virtual void LoadDownloaderSource(DownloadSource source)
        {
            throw new NotSupportedException();
        }

        public virtual void Upload(string remoteFile, string localFile)
        {
            throw new NotSupportedException();
        }

        public virtual void Delete(string deleteFile)
        {
            throw new NotSupportedException();
        }

        public virtual void Rename(string currentFileNameAndPath, string newFileName)
        {
            throw new NotSupportedException();
        }

        public virtual void CreateDirectory(string newDirectory)
        {
            throw new NotSupportedException();
        }

        public virtual DateTime? GetFileCreatedDateTime(string fileName)
        {
            throw new NotSupportedException();
        }

        public virtual string GetFileSize(string fileName, bool useSizeCommand)
        {
            throw new NotSupportedException();
        }

        public virtual string[] DirectoryListSimple(string directory)
        {
            throw new NotSupportedException();
        }

        public virtual string[] DirectoryListDetailed(string directory)
        {
            throw new NotSupportedException();
        }

        public virtual string[] GetFileList(string directory)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Values are kept as given; BytesToDownload can be -1 when the HTTP downloader's server
        /// sends no length, so a percentage must check for that first.
        /// </summary>
        public ProgressEventArgs(long bytesToDownload, long bytesDownloaded, string fileName)
        {
            BytesToDownload = bytesToDownload;
            BytesDownloaded = bytesDownloaded;
            FileName = fileName;
        }

        public long BytesToDownload { get; private set; }

        public long BytesDownloaded { get; private set; }

        public string FileName { get; private set; }
    }
}
