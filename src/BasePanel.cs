/*
 * A UI panel held as a Transform that Show and Hide switch on and off, with isShowing tracking the
 * last call. UISystem reads that flag to skip showing a panel that is already shown.
 */
using UnityEngine;
namespace NORTERIX
{
public class BasePanel
{
    public PanelType panelType;
    public Transform panelRoot;
    public bool isShowing;

    public BasePanel(PanelType t, Transform trans)
    {
        panelType = t;
        panelRoot = trans;
    }

    public virtual void Show()
    {
        panelRoot.gameObject.SetActive(true);
        isShowing = true;
    }

    public virtual void Hide()
    {
        panelRoot.gameObject.SetActive(false);
        isShowing = false;
    }
}
}
