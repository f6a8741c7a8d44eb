using UnityEngine;
namespace NORTERIX
{
public class CloudRecoEventHandler : MonoBehaviour
{
    public static CloudRecoEventHandler Instance;
    public TargetMetadata currentMetadata;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A new cloud result with the target's metadata JSON; the current target is quit first.
    /// </summary>
    public void OnNewSearchResult(string metaData)
    {
        NavigationSystem current = SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation);
        if (current != null)
        {
            current.QuitSystem();
        }
        currentMetadata = JsonUtility.FromJson<TargetMetadata>(metaData);
        ResourceSystem.Instance.LoadTarget(currentMetadata.prefix);
    }
}
}
