/*
 * Tracks whether the recognised target is in view. Finding or losing it sets focusOn, hides or
 * shows the menu's frame and notice, and then re-enters or pauses the current navigation system.
 */
using UnityEngine;
namespace NORTERIX
{
public class CloudRecoTrackableEventHandler : MonoBehaviour
{
    public static CloudRecoTrackableEventHandler Instance;
    public bool focusOn;//目标在视野中

    void Awake()
    {
        Instance = this;
    }

    public void OnTrackingFound()
    {
        SetFocus(true);
    }

    public void OnTrackingLost()
    {
        SetFocus(false);
    }

    void SetFocus(bool found)
    {
        focusOn = found;
        UISystem.Instance.menuPanel.SetFrameShow(!found);
        UISystem.Instance.menuPanel.SetNoticeShow(!found);
        NavigationSystem s = SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation);
        // Before a target's system exists, only the menu changes.
        if (s == null)
        {
            return;
        }
        if (found)
        {
            s.ReEnter();
        }
        else
        {
            s.Pause();
        }
    }
}
}
