// Stand-in for Unity's WWW (engine not available here): reads file:// and http(s):// addresses in the
// background; text, bytes, error, and a texture whose size comes from the PNG or JPEG header.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Downloads start at construction; reading bytes, text or texture blocks until they end,
    /// giving empty bytes on failure, and the texture only takes its size from a PNG or JPEG
    /// header, 8 by 8 otherwise, where Unity decodes the image.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> download;
        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
            download = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile
                ? Task.Run(() => File.ReadAllBytes(uri.LocalPath))
                : client.GetByteArrayAsync(url);
        }

        public bool isDone { get { return download.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error
        {
            get { return download.IsFaulted ? download.Exception.GetBaseException().Message : null; }
        }
        public byte[] bytes { get { return Wait() ? download.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                int w = 8, h = 8;
                if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                {
                    w = BigEndian(b, 16); h = BigEndian(b, 20);
                }
                else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
                {
                    for (int i = 2; i + 9 < b.Length;)
                    {
                        if (b[i] != 0xFF) { i++; continue; }
                        byte marker = b[i + 1];
                        int length = (b[i + 2] << 8) | b[i + 3];
                        if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        {
                            h = (b[i + 5] << 8) | b[i + 6]; w = (b[i + 7] << 8) | b[i + 8];
                            break;
                        }
                        i += 2 + length;
                    }
                }
                return new Texture2D(w, h);
            }
        }
        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
        bool Wait()
        {
            try { download.Wait(); return true; }
            catch (AggregateException) { return false; }
        }
        public void Dispose() { }
    }
}
