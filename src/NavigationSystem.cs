/*
 * Runs a navigation mode on a recognized target. The constructor finds the child tagged "mainobj"
 * and its Animator, takes the prefix from the current cloud-recognition metadata and initializes
 * audio. The click handlers record the pressed button and create a city, animation or food
 * sub-system for it once, keyed by that button in btnSystemMap. They then call ExitSystem, which
 * fires the quit trigger. EnterSubSystem uses currentBtn to look up that sub-system, pushes it on
 * systemStack and enters it. Pause and ReEnter freeze or resume the animator depending on whether
 * a sub-system is current, and QuitSystem releases everything registered under the prefix.
 */
using UnityEngine;

namespace NORTERIX {
using System.Collections;
using System.Collections.Generic;
public class NavigationSystem : BaseSystem
{
    /// <summary>
    /// The first direct child tagged "mainobj". It stays null if there is none, and animator then
    /// stays null too.
    /// </summary>
    private Transform mainObject;
    private Animator animator;
    public Stack<SubSystem> systemStack = new Stack<SubSystem>();
    public Dictionary<GameObject, SubSystem> btnSystemMap = new Dictionary<GameObject, SubSystem>();
    public GameObject currentBtn = null;
    public SubSystem currentSubSystem = null;
    public NavigationSystem(Transform go, ModeSystemType t) : base(go, t) {

        // Only direct children are scanned, and the break keeps the first match.
        for (int i = 0; i < rootTransform.childCount; i++) {
            if (rootTransform.GetChild(i).tag == "mainobj") {
                mainObject = rootTransform.GetChild(i);
                break;
            }
        }
        if (mainObject != null)
        	animator = mainObject.GetComponent<Animator>();

        // QuitSystem uses this prefix to release resources, remove the system and remove audio.
        prefix = CloudRecoEventHandler.Instance.currentMetadata.prefix;
        AudioSystem.Instance.InitAudio();
        Debug.Log("初始化完毕 某");
    }
    /// <summary>
    /// Hides every child except the main object, mutes audio and fires "startAnimator". It also
    /// clears the selection so a new visit starts with no button or sub-system chosen.
    /// </summary>
    public override void EnterSystem() {
        for (int i = 0; i < rootTransform.childCount; i++) {
            if (mainObject != rootTransform.GetChild(i))
                rootTransform.GetChild(i).gameObject.SetActive(false);
            mainObject.gameObject.SetActive(true);
        }
        base.EnterSystem();
        animator.speed = 1;
        mainObject.gameObject.SetActive(true);
        AudioSystem.Instance.Mute();
        animator.SetTrigger("startAnimator");
        currentBtn = null;
        currentSubSystem = null;
    }

    /// <summary>
    /// With a sub-system current, the navigation animation stays frozen at speed 0 while the
    /// sub-system re-enters. Otherwise playback resumes through the "restart" trigger.
    /// </summary>
    public override void ReEnter() {
        base.ReEnter();
        if (currentSubSystem != null) {
            animator.speed = 0;
            currentSubSystem.ReEnter();
        }
        else {
            currentSubSystem = null;
            animator.speed = 1;
            animator.SetTrigger("restart");
        }
    }

    public override void ExitSystem() {
        base.ExitSystem();
        if (animator == null) {
            animator = mainObject.GetComponent<Animator>();
        }
        animator.SetTrigger("quitAnimator");
    }
    /// <summary>
    /// The top panel is hidden unless a sub-system is current and UISystem still has at least one
    /// panel on its stack.
    /// </summary>
    public override void Pause() {
        base.Pause();
        animator.speed = 0;
        if (currentSubSystem != null) {
            currentSubSystem.SystemPause();
            if (UISystem.Instance.panelStack.Count >= 1) {
            }
            else {
                UISystem.Instance.HidePanel(PanelType.TopPanel);
            }
        }
        else {
            UISystem.Instance.HidePanel(PanelType.TopPanel);
        }
        
    }

    /// <summary>
    /// Also clears UISystem's shared food sprites and panel stack, so their contents do not carry
    /// over after quitting.
    /// </summary>
    public override void QuitSystem() {
        base.QuitSystem();
        animator.speed = 0;
        systemStack.Clear();
        btnSystemMap.Clear();
        UISystem.Instance.foodSpriteMap.Clear();
        UISystem.Instance.panelStack.Clear();
        ResourceSystem.Instance.ReleaseResource(prefix);
        SystemManager.Instance.RemoveSystem(prefix);
        AudioSystem.Instance.RemoveAudio(prefix);
    }

    /// <summary>
    /// Precondition: currentBtn must be a key that a click handler added. Each call pushes again,
    /// so entering the same button twice puts it on systemStack twice.
    /// </summary>
    public override void EnterSubSystem() {
        var system = btnSystemMap[currentBtn];
        if (system != null) {
            currentSubSystem = system;
            systemStack.Push(system);
            system.Enter();
        }
    }

    /// <summary>
    /// The button must carry a ButtonObjMap. Its sub-system is built on the first click and reused
    /// on later clicks.
    /// </summary>
    public void OnClickCity(GameObject button) {
        Debug.Log("这里点击了什么   景点介绍");
        currentBtn = button;
        if (!btnSystemMap.ContainsKey(button)) {
            var aim = button.transform.GetComponent<ButtonObjMap>().aimObject.transform;
            CitySystem citySystem = new CitySystem(EVENT_TYPE.EVENT_CITY, aim);
            btnSystemMap.Add(button, citySystem);
        }
        ExitSystem();
        Debug.Log("click 景点介绍");
    }

    public void OnClickAnimation(GameObject button) {
        Debug.Log("这里点击了什么  播放动画系统");
        currentBtn = button;
        if (!btnSystemMap.ContainsKey(button)) {
            var aim = button.transform.GetComponent<ButtonObjMap>().aimObject.transform;
            // Unlike the other handlers, this one also passes the button's bgm to the sub-system.
            AnimationModleSystem system = new AnimationModleSystem(EVENT_TYPE.EVENT_ANIMATION, aim, button.transform.GetComponent<ButtonObjMap>().bgm);
            btnSystemMap.Add(button, system);
        }
        ExitSystem();
        Debug.Log("click Geography");
    }

    public void OnClickFood(GameObject button) {
        Debug.Log("这里点击了什么");
        currentBtn = button;
        if (!btnSystemMap.ContainsKey(button)) {
            var aim = button.transform.GetComponent<ButtonObjMap>().aimObject.transform;
            FoodSystem foodSystem = new FoodSystem(EVENT_TYPE.EVENT_FOOD, aim);
            btnSystemMap.Add(button, foodSystem);
        }
        ExitSystem();
        Debug.Log("click Food");
    }

    /// <summary>
    /// The cast throws InvalidCastException if the button was registered with a different
    /// sub-system type.
    /// </summary>
    public CitySystem GetSubCitySystem(GameObject btn) {
        return (CitySystem)btnSystemMap[btn];
    }

    public FoodSystem GetSubFoodSystem(GameObject btn) {
        return (FoodSystem)btnSystemMap[btn];
    }

    public AnimationModleSystem GetAnimationSystem(GameObject btn) {
        return (AnimationModleSystem)btnSystemMap[btn];
    }

    public void Update() {

    }
}
}
