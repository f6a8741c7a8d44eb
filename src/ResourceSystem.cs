/*
 * Downloads, caches and loads a target's three asset bundles ('<prefix>_model', '_image' and
 * '_audio') in the app's persistent data folder. LoadTarget runs a coroutine that fetches only the
 * missing files from serverUrl and records their names and sizes in PlayerPrefs. It then
 * instantiates the model under the cloud recognition target and hands it to SystemManager to enter
 * navigation. Opened bundles are kept by name so later asset loads reuse them, and ReleaseResource
 * unloads a target's bundles and destroys the content. The remaining methods list, delete and
 * describe cached files for a resource list.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
namespace NORTERIX
{
public class ResourceSystem : MonoBehaviour
{
    public static ResourceSystem Instance;
    public string serverUrl;//内容服务器地址
    public GameObject cloudRecoTarget;
    public GameObject cameraPoint;
    public GameObject loadingObject;
    public GameObject resourceItem;//资源列表的一行

    /// <summary>
    /// Maps bundle name to open bundle. Each file is opened once, until ReleaseResource unloads it.
    /// </summary>
    Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    GameObject content;
    /// <summary>
    /// Only ever grows, so each generated list item gets a distinct name.
    /// </summary>
    int itemCount;

    void Awake()
    {
        Instance = this;
        // Creates the cache folder up front so that GetFiles and WriteAllBytes find it; a folder
        // that already exists is left as it is.
        Directory.CreateDirectory(BundlePath(""));
    }

    string BundlePath(string file)
    {
        return Path.Combine(Application.persistentDataPath, "AssetBundles", file);
    }

    public void LoadTarget(string prefix)
    {
        StartCoroutine(Load(prefix));
    }

    IEnumerator Load(string prefix)
    {
        MenuPanel menu = UISystem.Instance.menuPanel;
        // For prefix 'a', this checks 'a_model', 'a_image' and 'a_audio' and keeps those with no
        // cached file, so a full cache downloads nothing.
        List<string> missing = new[] { "_model", "_image", "_audio" }.Select(s => prefix + s).Where(f => !File.Exists(BundlePath(f))).ToList();
        menu.Set2dDownloadShow(missing.Count > 0);
        menu.SetDownloadProgress(0);
        for (int i = 0; i < missing.Count; i++)
        {
            UnityWebRequest request = UnityWebRequest.Get(serverUrl + "/" + missing[i]);
            // Each download finishes before the next one starts.
            yield return request.SendWebRequest();
            // On the first error the loop stops. Files already written stay cached, and the model
            // is not loaded.
            if (request.error != null)
            {
                Debug.Log(request.error);
                menu.Set2dDownloadShow(false);
                UISystem.Instance.ShowPopup("资源下载失败", true, false);
                yield break;
            }
            File.WriteAllBytes(BundlePath(missing[i]), request.downloadHandler.data);
            // Recorded for resource management: file -> display name, display name -> size in MB.
            string realName = CloudRecoEventHandler.Instance.currentMetadata.title + missing[i].Substring(prefix.Length);
            PlayerPrefs.SetString(missing[i], realName);
            // 1048576 bytes make one MB, so a 2097152-byte file stores 2.
            PlayerPrefs.SetFloat(realName, request.downloadHandler.data.Length / 1048576f);
            // With three files missing, progress goes 0.33, 0.67, then 1.
            menu.SetDownloadProgress((i + 1.0) / missing.Count);
        }
        menu.Set2dDownloadShow(false);
        menu.SetLoadShow(true);
        loadingObject.SetActive(true);
        // Waits one frame so the loading panel and loading object appear before the synchronous
        // load below.
        yield return null;
        // The model asset is named after the prefix itself. The callback runs synchronously, so
        // content is set before the loading object is hidden.
        LoadLocalAssetSync<GameObject>(prefix + "_model", prefix, delegate (GameObject model)
        {
            content = Instantiate(model);
            content.transform.parent = cloudRecoTarget.transform;
        });
        loadingObject.SetActive(false);
        // The content field keeps only the latest target's model, which ReleaseResource later
        // destroys.
        SystemManager.Instance.EnterNavigation(content.transform);
        menu.AfterLoadedShow(true);
    }

    public void LoadLocalAssetSync<T>(string bundleName, string assetName, System.Action<T> callback) where T : Object
    {
        AssetBundle bundle;
        if (!bundles.TryGetValue(bundleName, out bundle))
        {
            // The bundle is opened from the cache folder, so its file must already have been
            // written by Load.
            bundle = AssetBundle.LoadFromFile(BundlePath(bundleName));
            bundles[bundleName] = bundle;
        }
        // The callback runs before this method returns; the load is not asynchronous.
        callback(bundle.LoadAsset<T>(assetName));
    }

    public void ReleaseResource(string prefix)
    {
        // Matching 'prefix_' means prefix 'a' unloads 'a_model' but not 'ab_model'.
        foreach (string name in bundles.Keys.Where(k => k.StartsWith(prefix + "_")).ToList())
        {
            // Unload(true) also destroys assets already taken from the bundle, such as clips and
            // textures.
            bundles[name].Unload(true);
            bundles.Remove(name);
        }
        // content is the most recently instantiated model, whatever prefix was passed.
        Destroy(content);
    }

    public List<string> GetLocalResourceFileName()
    {
        // Returns file names only, without folders, sorted by name.
        return Directory.GetFiles(BundlePath("")).Select(Path.GetFileName).OrderBy(n => n).ToList();
    }

    public GameObject GenerateResourceItem()
    {
        GameObject item = Instantiate(resourceItem);
        // Names run Item0, Item1 and so on across all calls.
        item.name = "Item" + itemCount++;
        return item;
    }

    public void DeleteResource(string file)
    {
        File.Delete(BundlePath(file));
        // The display name is read from the file's entry before that entry is deleted on the next
        // line; deleting in the other order would lose the key for the size entry.
        PlayerPrefs.DeleteKey(PlayerPrefs.GetString(file));
        PlayerPrefs.DeleteKey(file);
    }

    public bool LoadingUnderCloudRecoTarget()
    {
        // True only while the loading object is shown and sits directly under the cloud
        // recognition target.
        return loadingObject.activeInHierarchy && loadingObject.transform.parent == cloudRecoTarget.transform;
    }
}
}
