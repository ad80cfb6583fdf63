using HOAutoUpdate2_PG;

namespace Downloader
{
    /// <summary>
    /// Makes the downloader for the mirror chosen on the Tools tab: FTP for mirrors 1 and 2 and
    /// for the host named in HOFTP.ini, HTTP for mirror 3.
    /// </summary>
    public static class DownloadFactory
    {
        private const string MIRROR3_URL = "https://update-files.example/";

        public static DownloaderBase GetDownloader(DownloadSource source)
        {
            if (source == DownloadSource.Mirror3)
            {
                return new DownloaderHTTP(MIRROR3_URL, "", "");
            }

            DownloaderFTP downloader = new DownloaderFTP(null, null, null);
            downloader.LoadDownloaderSource(source);
            return downloader;
        }
    }
}
