// Stand-in for UnityEngine.TextAsset (a text or binary file loaded through Resources) and WWW (a file read by URL or path).
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
    }

    public class WWW
    {
        readonly string path;
        public WWW(string url) { path = url.StartsWith("file://") ? url.Substring(7) : url; }
        public string text => File.Exists(path) ? File.ReadAllText(path) : "";
    }
}
