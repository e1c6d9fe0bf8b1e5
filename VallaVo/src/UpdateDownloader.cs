using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace VallaVo
{
    /// <summary>
    /// Downloads the newest installer into the temporary folder.
    /// </summary>
    internal class UpdateDownloader : IDisposable
    {
        private const string InstallerUrl = "https://www.product-vendor.example/index.php/VallaVo/VallaVoSetup.exe";
        private readonly WebClient client = new MyWebClient(60000);
        private Task<string> download;

        internal void BeginDownload()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetFileName(InstallerUrl));
            download = client.DownloadFileTaskAsync(InstallerUrl, path).ContinueWith(t => { t.Wait(); return path; });
        }

        /// <summary>The downloaded installer's path; throws when the download failed.</summary>
        internal string EndDownload() => download.GetAwaiter().GetResult();

        /// <summary>The downloaded installer's path, or null when the download failed.</summary>
        internal string Download()
        {
            try
            {
                BeginDownload();
                return EndDownload();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Dispose() => client.Dispose();
    }
}
