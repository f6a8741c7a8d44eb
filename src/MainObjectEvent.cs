/*
 * Message target that forwards to the current navigation system's EnterSubSystem.
 */
using UnityEngine;
namespace NORTERIX
{
public class MainObjectEvent : MonoBehaviour
{
    /*退出动画结束*/
    public void EnterSubSystem()
    {
        SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation).EnterSubSystem();
    }
}
}
