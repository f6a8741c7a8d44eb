/*
 * City page sub-system. Enter fills the city panel from the current target's metadata before the
 * base activates the object and shows the page.
 */
using UnityEngine;
namespace NORTERIX
{
/*景点介绍*/
public class CitySystem : SubSystem
{
    public CitySystem(EVENT_TYPE t, Transform aim) : base(t, aim, PanelType.CityPanel)
    {
    }

    public override void Enter()
    {
        TargetMetadata m = CloudRecoEventHandler.Instance.currentMetadata;
        UISystem.Instance.cityPanel.SetData(m.title, m.text, m.audio, m.image);
        base.Enter();
    }
}
}
