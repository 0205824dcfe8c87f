// Stand-in for the Unity engine's web access (UnityEngine.WWW, Caching): real HTTP through HttpClient, finished when
// the WWW is made; env GAME_SERVER replaces every URL's scheme, host and port; bundles are cached once per version.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }

        WWW() { }

        public WWW(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(server))
                url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            if (Engine.Offline)
            {
                error = "Cannot resolve destination host";
                return;
            }
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    text = Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                error = e.Message;
            }
        }

        // The bundle comes from the cache when this url and version were stored before; else it is downloaded and stored.
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
        {
            string file = Caching.FileFor(url, version);
            WWW www;
            if (File.Exists(file))
            {
                www = new WWW { bytes = File.ReadAllBytes(file) };
            }
            else
            {
                www = new WWW(url);
                if (www.error != null)
                    return www;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, www.bytes);
            }
            // Named by the URL's last path segment: ".../Game%2FAndroid%2Fcharacter" is "character".
            string path = Uri.UnescapeDataString(new Uri(url).AbsolutePath);
            www.assetBundle = new AssetBundle(path.Substring(path.LastIndexOf('/') + 1));
            return www;
        }
    }

    public static class Caching
    {
        internal static string FileFor(string url, int version)
        {
            return Path.Combine(Engine.PrefsFolder, "BundleCache", Uri.EscapeDataString(url) + "." + version);
        }

        public static bool IsVersionCached(string url, int version)
        {
            return File.Exists(FileFor(url, version));
        }
    }
}
