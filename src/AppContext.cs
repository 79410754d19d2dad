/*
 * Declares the database kinds, a process-wide holder for the loaded configuration, and two records
 * pairing the last DX receive or send id with local and web statuses.
 */
using System.Configuration;

namespace POSRecoveryManager
{
    public enum DBTypes
    {
        Oracle,
        SQLServer
    }

    /// <summary>
    /// The property stays null until assigned, so DownloadFactory.GetDownloader throws if called
    /// before that.
    /// </summary>
    public static class AppContext
    {
        // GinApps.config, as opened by the window's Load.
        public static Configuration CurrentConfiguration { get; set; }
    }

    public class LastDXReceiveDetails
    {
        public int DxReceiveId { get; set; }
        public int Localstatus { get; set; }
        public int Webstatus { get; set; }
    }

    public class LastDXSendDetails
    {
        public int DxSendId { get; set; }
        public int Localstatus { get; set; }
        public int Webstatus { get; set; }
    }
}
