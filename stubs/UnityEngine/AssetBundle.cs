// Stand-in for UnityEngine.AssetBundle and UnityEngine.Networking.UnityWebRequest. A bundle is one plain
// file: "Texture2D NAME WxH" (a blank placeholder), "AudioClip NAME SECONDS", and layout lines (Layout.cs)
// whose top objects are GameObject assets. The request reads file:// URLs, a relative one from
// Application.dataPath; it reaches no network.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        List<Object> assets = new List<Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            var bundle = new AssetBundle();
            var layout = new List<string>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] w = line.Split(' ');
                if (w[0] == "Texture2D") bundle.assets.Add(new Texture2D(int.Parse(w[2].Split('x')[0]), int.Parse(w[2].Split('x')[1])) { name = w[1] });
                else if (w[0] == "AudioClip") bundle.assets.Add(new AudioClip { name = w[1], length = float.Parse(w[2], CultureInfo.InvariantCulture) });
                else layout.Add(line);
            }
            foreach (GameObject go in Layout.Build(layout))
            {
                GameObject.roots.Remove(go);
                bundle.assets.Add(go);
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(a => a.name == name);
        public void Unload(bool unloadAllLoadedObjects) => assets.Clear();
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();
        string url;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string path = Path.Combine(Application.dataPath, url.Replace("file://", ""));
            if (url.StartsWith("file://") && File.Exists(path)) downloadHandler.data = File.ReadAllBytes(path);
            else error = "Cannot read " + url;
            return new UnityWebRequestAsyncOperation();
        }
    }

    public class DownloadHandler { public byte[] data; }
    public class UnityWebRequestAsyncOperation { }
}
