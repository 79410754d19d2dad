using System;
using System.Net;

namespace POSRecoveryManager
{
    public abstract class DownloaderBase
    {
        public enum DownloadSource
        {
            IniFile,
            Mirror1,
            Mirror2,
            Mirror3
        }

        // remoteFile is relative to the source's location, with backslashes as on the mirror.
        public abstract void Download(string remoteFile, string localFile, bool showProgress);
    }

    public static class DownloadFactory
    {
        // The location of each source is the GinApps.config setting of its name, ending in '/'.
        public static DownloaderBase GetDownloader(DownloaderBase.DownloadSource source)
        {
            return new WebDownloader(new Uri(AppContext.CurrentConfiguration.AppSettings.Settings[source.ToString()].Value));
        }

        private class WebDownloader : DownloaderBase
        {
            private readonly Uri location;

            public WebDownloader(Uri location)
            {
                this.location = location;
            }

            // No progress window here: the file is fetched in one call either way.
            public override void Download(string remoteFile, string localFile, bool showProgress)
            {
                using (var client = new WebClient())
                    client.DownloadFile(new Uri(location, remoteFile), localFile);
            }
        }
    }
}
