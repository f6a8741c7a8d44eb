/*
 * Base of the pages a navigation target opens. Enter activates the target object and pushes its
 * panel as a page, and Exit deactivates the object and hides the panel. Pausing and re-entering
 * pause or resume all audio, not only this page's audio.
 */
using UnityEngine;
namespace NORTERIX
{
public class SubSystem
{
    public EVENT_TYPE sType;
    protected Transform aimObject;
    PanelType page;

    public SubSystem(EVENT_TYPE t, Transform aim, PanelType p)
    {
        sType = t;
        aimObject = aim;
        page = p;
    }

    public virtual void Enter()
    {
        aimObject.gameObject.SetActive(true);
        UISystem.Instance.ShowPanel(page, true, false);
    }

    public virtual void Exit()
    {
        aimObject.gameObject.SetActive(false);
        UISystem.Instance.HidePanel(page);
    }

    public virtual void ReEnter()
    {
        AudioSystem.Instance.ResumeAll();
    }

    public virtual void SystemPause()
    {
        AudioSystem.Instance.PauseAll();
    }
}
}
