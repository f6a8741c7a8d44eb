using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace NORTERIX
{
public class UISystem : MonoBehaviour
{
    public static UISystem Instance;
    public Dictionary<string, Sprite> foodSpriteMap = new Dictionary<string, Sprite>();//贴图名 -> 精灵
    public Stack<BasePanel> panelStack = new Stack<BasePanel>();
    public MenuPanel menuPanel;
    public CityPanel cityPanel;
    public FoodPanel foodPanel;
    public BasePanel audioMenuPanel;
    Dictionary<PanelType, BasePanel> panels = new Dictionary<PanelType, BasePanel>();

    Transform popup;
    UnityAction cancelAction;
    UnityAction confirmAction;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        menuPanel = new MenuPanel(PanelType.MenuPanel, transform.Find("MenuPanel"));
        cityPanel = new CityPanel(PanelType.CityPanel, transform.Find("CityPanel"));
        foodPanel = new FoodPanel(PanelType.FoodPanel, transform.Find("FoodPanel"));
        audioMenuPanel = new BasePanel(PanelType.AudioMenuPanel, transform.Find("AudioMenuPanel"));
        BasePanel topPanel = new BasePanel(PanelType.TopPanel, transform.Find("TopPanel"));
        foreach (BasePanel p in new BasePanel[] { menuPanel, cityPanel, foodPanel, audioMenuPanel, topPanel })
        {
            panels[p.panelType] = p;
        }
        topPanel.panelRoot.Find("Back").GetComponent<Button>().onClick.AddListener(OnClickBack);
        popup = transform.Find("Popup");
        popup.Find("OK").GetComponent<Button>().onClick.AddListener(delegate () { ClosePopup(confirmAction); });
        popup.Find("Cancel").GetComponent<Button>().onClick.AddListener(delegate () { ClosePopup(cancelAction); });
        ShowPanel(PanelType.MenuPanel, true, true);
    }

    /// <summary>
    /// refresh shows the panel again when it is already shown. A page (overlay false) goes on
    /// panelStack, which the top bar's back closes; an overlay (menu, top bar) does not.
    /// </summary>
    public void ShowPanel(PanelType type, bool refresh, bool overlay)
    {
        BasePanel p = panels[type];
        if (!overlay && !panelStack.Contains(p))
        {
            panelStack.Push(p);
        }
        if (refresh || !p.isShowing)
        {
            p.Show();
        }
    }

    public void HidePanel(PanelType type)
    {
        BasePanel p = panels[type];
        if (panelStack.Count > 0 && panelStack.Peek() == p)
        {
            panelStack.Pop();
        }
        p.Hide();
    }

    /*顶栏返回*/
    void OnClickBack()
    {
        HidePanel(PanelType.TopPanel);
        // Exit closes the sub-system's page; for food, FoodPanel.Hide then finds the stack empty.
        NavigationSystem s = SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation);
        if (s != null && s.systemStack.Count > 0)
        {
            s.systemStack.Pop().Exit();
            s.EnterSystem();
        }
    }

    /// <summary>
    /// A notice has OK only. OK runs confirm, Cancel runs cancel; both close it. No caller sets
    /// the second flag.
    /// </summary>
    public void ShowPopup(string msg, bool notice, bool flag, UnityAction cancel = null, UnityAction confirm = null)
    {
        popup.Find("Message").GetComponent<Text>().text = msg;
        popup.Find("Cancel").gameObject.SetActive(!notice);
        cancelAction = cancel;
        confirmAction = confirm;
        popup.gameObject.SetActive(true);
    }

    void ClosePopup(UnityAction action)
    {
        // Closed first, so an action that shows a new popup keeps it open.
        popup.gameObject.SetActive(false);
        if (action != null)
        {
            action();
        }
    }
}
}
