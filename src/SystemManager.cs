/*
 * Holds one system per target prefix and finds the current target's system through the prefix in
 * its metadata.
 */
using System.Collections.Generic;
using UnityEngine;
namespace NORTERIX
{
/*按前缀保存目标的系统*/
public class SystemManager : MonoBehaviour
{
    public static SystemManager Instance;
    Dictionary<string, BaseSystem> systems = new Dictionary<string, BaseSystem>();

    void Awake()
    {
        Instance = this;
    }

    public T GetCurrentSys<T>(ModeSystemType t) where T : BaseSystem
    {
        TargetMetadata m = CloudRecoEventHandler.Instance.currentMetadata;
        BaseSystem s;
        // Returns null when there is no metadata yet, when no system is filed under the prefix, or
        // when the stored system is of another kind. The 'as' cast also gives null for a system of
        // the right kind but a different class.
        if (m == null || !systems.TryGetValue(m.prefix, out s) || s.type != t)
        {
            return null;
        }
        return s as T;
    }

    /*在目标内容上建立导航并进入*/
    public void EnterNavigation(Transform content)
    {
        NavigationSystem s = new NavigationSystem(content, ModeSystemType.Navigation);
        // A new system for the same prefix replaces the old one in the map.
        systems[s.prefix] = s;
        s.EnterSystem();
    }

    public void RemoveSystem(string prefix)
    {
        systems.Remove(prefix);
    }
}
}
