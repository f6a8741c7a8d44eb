/*
 * Food page sub-system. Enter builds a map from food name to image name out of the current
 * metadata and gives it to the food panel. The base then shows the object and pushes the page.
 */
using System.Collections.Generic;
using UnityEngine;
namespace NORTERIX
{
/*美食*/
public class FoodSystem : SubSystem
{
    public bool isFirstOpen = true;

    public FoodSystem(EVENT_TYPE t, Transform aim) : base(t, aim, PanelType.FoodPanel)
    {
    }

    public void Show3DGameObject(bool show)
    {
        aimObject.gameObject.SetActive(show);
    }

    public override void Enter()
    {
        Dictionary<string, string> foods = new Dictionary<string, string>();//美食名 -> 贴图名
        foreach (TargetMetadata.Food f in CloudRecoEventHandler.Instance.currentMetadata.foods)
        {
            // When a food name repeats, the last image given for it is kept.
            foods[f.name] = f.image;
        }
        UISystem.Instance.foodPanel.SetData(foods);
        base.Enter();
    }
}
}
