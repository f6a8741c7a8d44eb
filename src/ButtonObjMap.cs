/*
 * Button script that passes a tap to the current navigation system, chosen by event type. City and
 * food have their own handlers, and any other type goes to the animation handler; each receives
 * this button's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
namespace NORTERIX
{
public class ButtonObjMap : MonoBehaviour
{
    public EVENT_TYPE eventType;
    public GameObject aimObject;
    public string bgm;//背景音乐名

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        NavigationSystem s = SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation);
        if (eventType == EVENT_TYPE.EVENT_CITY)
        {
            s.OnClickCity(gameObject);
        }
        else if (eventType == EVENT_TYPE.EVENT_FOOD)
        {
            s.OnClickFood(gameObject);
        }
        else
        {
            s.OnClickAnimation(gameObject);
        }
    }
}
}
