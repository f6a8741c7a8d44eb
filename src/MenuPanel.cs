/*
 * Drives the main camera screen: the slide-out menu, the loading and download overlays, the
 * record, screenshot and torch controls, and a manager for locally stored resources. The
 * constructor looks up every child by path and wires each button once. OnClickCheckResource
 * rebuilds the resource list, reusing row objects and creating more only as needed, and records in
 * projectFileDic which stored file each row shows. OnSelectSingle and OnClickSelectA keep the
 * select-all checkmark and the delete button in step with the rows' toggles. OnClickDelete removes
 * the checked files through ResourceSystem and then rebuilds the list by calling
 * OnClickCheckResource again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace NORTERIX
{
public class MenuPanel : BasePanel
{
    Transform menuObj;
    Animator menuAni;
    Transform background;
    Transform noticeTrans;
    Transform recoTrans;
    Transform download2dTrans;
    Transform loadTrans;
    Text downloadText;

    Button menuButton;
    Button menuCloseBtn;

    Transform buttonRoot;
    Button fileBtn;
    Button moreBtn;
    Button helpBtn;
    Button noticeBtn;
    Button aboutBtn;

    Transform checkResourcePanel;
    Transform resourceScrollRoot;
    Button resourcePanelCloseBtn;
    Button selectBtn;
    GameObject selectAllGo;
    Button deleteBtn;
    Transform tip;
    Text selectNum;

    Transform helpPanel;
    Button helpClose;
    Transform aboutPanel;
    Button aboutClose;
    Transform noticePanel;
    Button noticeClose;

    Toggle recoBtn;//跟踪开关
    Button screenCaptureBtn;//截屏按钮
    Text recoTime;//跟踪时间
    Toggle lightBtn;//手电筒按钮

    /// <summary>
    /// Stored file names from ResourceSystem, fetched again each time the resource panel opens;
    /// entry i is shown by row i.
    /// </summary>
    List<string> fileNames = new List<string>();
    /// <summary>
    /// Filled only inside the delete callback, holding each checked file once.
    /// </summary>
    List<string> selectFiles = new List<string>();
    /// <summary>
    /// Maps each row to the stored file name it shows, so a checked row can be turned back into
    /// the file to delete, also when two files share a display name.
    /// </summary>
    Dictionary<string, string> projectFileDic = new Dictionary<string, string>();//行映射，通过列表行找文件名 删除文件名对应的文件

    DemoScript screenManagerScript;//Demo截屏类

    GameObject attachToARCamera;
    tw.com.championtek.VuforiaCamera vuforiaCamera;

    bool hideAudioMenu;//视频打开状态 资源管理时关闭 返回时视频播放暂停的问题
    public MenuPanel(PanelType t, Transform trans) : base(t, trans)
    {
        screenManagerScript = UISystem.Instance.GetComponent<DemoScript>();
        menuObj = trans.Find("MenuObj");
        background = trans.Find("Back/Background");
        noticeTrans = trans.Find("Notice");
        recoTrans = trans.Find("RecoPanel");
        download2dTrans = trans.Find("Download");
        loadTrans = trans.Find("Load");
        downloadText = download2dTrans.Find("Size").GetComponent<Text>();
        menuAni = menuObj.GetComponent<Animator>();
        menuButton = menuObj.Find("MenuOption").Find("MenuButton").GetComponent<Button>();
        // The menu and close buttons swap places as the menu opens and closes, so only one of them
        // shows at a time.
        menuButton.onClick.AddListener(OnClickMenuButton);
        menuCloseBtn = menuObj.Find("MenuOption").Find("CloseButton").GetComponent<Button>();
        menuCloseBtn.onClick.AddListener(OnClickMenuBack);
        buttonRoot = menuObj.Find("Scroll View").Find("Viewport").Find("Content");
        fileBtn = buttonRoot.Find("file").GetComponent<Button>();
        moreBtn = buttonRoot.Find("more").GetComponent<Button>();
        helpBtn = buttonRoot.Find("help").GetComponent<Button>();
        noticeBtn = buttonRoot.Find("notice").GetComponent<Button>();
        aboutBtn = buttonRoot.Find("about").GetComponent<Button>();
        fileBtn.onClick.AddListener(OnClickCheckResource);
        moreBtn.onClick.AddListener(OnClickMore);
        helpBtn.onClick.AddListener(OnClickHelp);
        noticeBtn.onClick.AddListener(OnClickNotice);
        aboutBtn.onClick.AddListener(OnClickAbout);
        checkResourcePanel = trans.Find("CheckResourcePanel");
        resourceScrollRoot = checkResourcePanel.Find("Viewport").Find("Content");
        resourcePanelCloseBtn = checkResourcePanel.Find("CloseButton").GetComponent<Button>();
        resourcePanelCloseBtn.onClick.AddListener(delegate () {
            checkResourcePanel.gameObject.SetActive(false);
            //打开相机界面
            // The top bar and audio menu come back only while a target is in focus and not loading
            // under it, or while content is attached to the camera point.
            if ((CloudRecoTrackableEventHandler.Instance.focusOn && !ResourceSystem.Instance.LoadingUnderCloudRecoTarget()) || ResourceSystem.Instance.cameraPoint.transform.childCount > 0)
            {
                UISystem.Instance.ShowPanel(PanelType.TopPanel, false, true);
                // Set by OnClickCheckResource when the audio menu was showing on entry, so only a
                // menu that this panel hid is brought back.
                if (hideAudioMenu)
                {
                    UISystem.Instance.ShowPanel(PanelType.AudioMenuPanel, false, true);
                }
            }
        });

        selectBtn = checkResourcePanel.Find("Bottom").Find("SelectAll").GetComponent<Button>();
        selectAllGo = selectBtn.transform.Find("Background/Checkmark").gameObject;
        deleteBtn = checkResourcePanel.Find("Bottom").Find("Delete").GetComponent<Button>();
        tip = checkResourcePanel.Find("Tip");
        selectNum = selectBtn.transform.Find("Label").GetComponent<Text>();
        selectBtn.onClick.AddListener(OnClickSelectA);
        deleteBtn.onClick.AddListener(OnClickDelete);
        helpPanel = trans.Find("HelpPanel");
        helpClose = helpPanel.Find("Close").GetComponent<Button>();
        // The same handler serves the menu entry and the panel's close button, because it toggles
        // visibility.
        helpClose.onClick.AddListener(OnClickHelp);
        aboutPanel = trans.Find("AboutPanel");
        aboutClose = aboutPanel.Find("Close").GetComponent<Button>();
        aboutClose.onClick.AddListener(OnClickAbout);
        noticePanel = trans.Find("NoticePanel");
        noticeClose = noticePanel.Find("Close").GetComponent<Button>();
        noticeClose.onClick.AddListener(OnClickNotice);
        recoBtn = recoTrans.Find("Video").GetComponent<Toggle>();
        screenCaptureBtn = recoTrans.Find("Camera").GetComponent<Button>();
        recoTime = recoTrans.Find("Text").GetComponent<Text>();
        recoBtn.onValueChanged.AddListener(OnClickReco);
        screenCaptureBtn.onClick.AddListener(OnClickCaptureScreen);
        lightBtn = noticeTrans.Find("Light").GetComponent<Toggle>();
        lightBtn.onValueChanged.AddListener(OnClickLight);
        // The torch toggle starts hidden, and the resource panel starts closed.
        lightBtn.gameObject.SetActive(false);
        checkResourcePanel.gameObject.SetActive(false);

        attachToARCamera = GameObject.Find("AttachToARCamera");
        // Found by component name and cast; OnClickReco calls Begin and End on it.
        vuforiaCamera = (tw.com.championtek.VuforiaCamera)attachToARCamera.GetComponent("VuforiaCamera");
    }

    void OnClickLight(bool v)
    {
        // SetFlashTorchMode returns whether the device accepted the mode; the result is only
        // logged.
        bool res = Vuforia.CameraDevice.Instance.SetFlashTorchMode(v);
        Debug.Log(res);
    }

    void OnClickCaptureScreen()
    {
        screenManagerScript.OnSaveScreenshotPress();
    }

    void OnClickReco(bool v)
    {
        // The timer text is visible only while the toggle is on, and the screenshot button is
        // disabled for the same span.
        recoTime.gameObject.SetActive(v);
        if (v)
        {
            screenCaptureBtn.enabled = false;
            vuforiaCamera.Begin();//开始启动录像
        }
        else
        {
            screenCaptureBtn.enabled = true ;
            vuforiaCamera.End();
        }
    }

    public void SetFrameShow(bool show)
    {
        background.gameObject.SetActive(show);
    }

    public void SetNoticeShow(bool show)
    {
        noticeTrans.gameObject.SetActive(show);
    }

    public void Set2dDownloadShow(bool show)
    {
        download2dTrans.gameObject.SetActive(show);
    }

    /// <summary>
    /// Pass true once loading is done: the menu and record controls appear, and the frame, notice,
    /// loader and download overlays go away; false does the reverse.
    /// </summary>
    public void AfterLoadedShow(bool after)
    {
        menuObj.gameObject.SetActive(after);
        recoTrans.gameObject.SetActive(after);
        background.gameObject.SetActive(!after);
        noticeTrans.gameObject.SetActive(!after);
        loadTrans.gameObject.SetActive(!after);
        download2dTrans.gameObject.SetActive(!after);
    }


    public void SetDownloadProgress(double x)
    {
      // P1 formats a fraction as a percentage with one decimal, so 0.4567 shows as about 45.7%;
      // spacing and symbol follow the current culture.
      downloadText.text = string.Format("{0:P1}", x);
    }

    //载入
    public void SetLoadShow(bool show, string s = "数据加载中")
    {

        // The loader and the notice are mutually exclusive; the loader's Size text is reused for
        // the message, which falls back to the default argument.
        loadTrans.gameObject.SetActive(show);
        loadTrans.Find("Size").GetComponent<Text>().text = s;
        noticeTrans.gameObject.SetActive(!show);
    }

    public override void Show()
    {
        base.Show();
        // Resets every sub-view to its state on opening: the frame, menu, notice and record
        // controls on; the resource panel and the overlays off.
        background.gameObject.SetActive(true);
        menuObj.gameObject.SetActive(true);
        noticeTrans.gameObject.SetActive(true);
        recoTrans.gameObject.SetActive(true);
        checkResourcePanel.gameObject.SetActive(false);
        download2dTrans.gameObject.SetActive(false);
        loadTrans.gameObject.SetActive(false);

    }

    /*点击菜单按钮*/
    void OnClickMenuButton()
    {
        // The animator plays the slide while the buttons swap.
        menuAni.SetTrigger("show");
        menuButton.gameObject.SetActive(false);
        menuCloseBtn.gameObject.SetActive(true);
    }

    void OnClickMenuBack()
    {
        menuAni.SetTrigger("hide");
        menuButton.gameObject.SetActive(true);
        menuCloseBtn.gameObject.SetActive(false);
    }

    /*资源管理*/
    void OnClickCheckResource()
    {
        UISystem.Instance.HidePanel(PanelType.TopPanel);
        checkResourcePanel.gameObject.SetActive(true);
        // Reset on every call, then set only if this call is the one hiding the audio menu.
        hideAudioMenu = false;
        if (UISystem.Instance.audioMenuPanel.isShowing)
        {
            UISystem.Instance.HidePanel(PanelType.AudioMenuPanel);
            hideAudioMenu = true;
        }
        selectAllGo.SetActive(false);
        fileNames = ResourceSystem.Instance.GetLocalResourceFileName();
        // The row-to-file map is rebuilt from scratch along with the file list.
        projectFileDic.Clear();
        //确目前的子物体数量
        if (resourceScrollRoot.childCount < fileNames.Count)
        {
            for (int i = resourceScrollRoot.childCount; i < fileNames.Count; i++)
            {
                GameObject prefab = ResourceSystem.Instance.GenerateResourceItem();
                prefab.transform.parent = resourceScrollRoot;
                prefab.transform.localScale = new Vector3(1, 1, 1);
                prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 0);
                // Only newly created rows get the listener, so each row keeps a single
                // OnSelectSingle handler across reopenings.
                prefab.GetComponent<Toggle>().onValueChanged.AddListener(OnSelectSingle);
            }
        }
        else
        {
            for (int i = fileNames.Count; i < resourceScrollRoot.childCount; i++)
            {
                resourceScrollRoot.GetChild(i).gameObject.SetActive(false);
            }
        }

        //赋值
        for (int i = 0; i < fileNames.Count; i++)
        {
            Transform item = resourceScrollRoot.GetChild(i);

            item.gameObject.SetActive(true);
            // Setting isOn raises onValueChanged when the value changes, so a row that was checked
            // runs OnSelectSingle here; the delete button is forced off again at the end.
            item.GetComponent<Toggle>().isOn = false;
            //赋值
            string realName = PlayerPrefs.GetString(fileNames[i]);
            string size = PlayerPrefs.GetFloat(realName).ToString() + "MB";

            item.Find("Label").GetComponent<Text>().text = realName;
            item.Find("Size").GetComponent<Text>().text = size;

            if (!projectFileDic.ContainsKey(item.name))
            {
                // Keyed by the row object's name, the same key OnClickDelete reads back.
                projectFileDic[item.name] = fileNames[i];
            }
        }
        //tip
        tip.gameObject.SetActive(fileNames.Count == 0);
        deleteBtn.gameObject.SetActive(fileNames.Count != 0);
        selectBtn.gameObject.SetActive(fileNames.Count != 0);
        //赋值
        selectNum.text = string.Format("全选({0:G})", fileNames.Count);
        deleteBtn.interactable = false;

    }

    void OnClickMore()
    {
        Debug.Log("查看更多");
        Application.OpenURL("http://p.ued.example/AR-Picture/index.html");

    }

    void OnClickHelp()
    {
        // Reads the current visibility and inverts it, so each call opens or closes the panel.
        helpPanel.gameObject.SetActive(!helpPanel.gameObject.activeInHierarchy);

    }

    void OnClickNotice()
    {
        noticePanel.gameObject.SetActive(!noticePanel.gameObject.activeInHierarchy);
    }

    void OnClickAbout()
    {
        aboutPanel.gameObject.SetActive(!aboutPanel.gameObject.activeInHierarchy);

    }

    void OnSelectSingle(bool select)
    {
        int selectNum = 0;
        int totalNum = 0;
        if (!select)
            selectAllGo.SetActive(false);
        // Only visible rows count. With 3 visible rows and 2 checked, the checkmark is off and
        // delete is enabled; with all 3 checked both are on.
        for (int i = 0; i < resourceScrollRoot.childCount; i++)
        {
            if (resourceScrollRoot.GetChild(i).gameObject.activeInHierarchy)
            {
                totalNum++;
                if (resourceScrollRoot.GetChild(i).GetComponent<Toggle>().isOn)
                {
                    selectNum++;
                }
            }

        }
        selectAllGo.SetActive(selectNum == totalNum);
        deleteBtn.interactable = selectNum > 0;
    }

    void OnClickSelectA()
    {
        // The checkmark is read as the current state and inverted for every row. Each isOn change
        // runs OnSelectSingle, and the final SetActive sets the checkmark to the new state.
        bool active = selectAllGo.activeInHierarchy;
        for (int i = 0; i < resourceScrollRoot.childCount; i++)
        {
            resourceScrollRoot.GetChild(i).GetComponent<Toggle>().isOn = !active;
        }
        selectAllGo.SetActive(!active);
    }

    void OnClickSelectAll(bool select)
    {
        for (int i = 0; i < resourceScrollRoot.childCount; i++)
        {
            resourceScrollRoot.GetChild(i).GetComponent<Toggle>().isOn = select;
        }
        deleteBtn.interactable = select;
    }

    void OnClickDelete()
    {
        // The delegate is handed to the popup as its callback; the list is built and deleted
        // inside it, so nothing is removed before it runs.
        UISystem.Instance.ShowPopup("是否确认删除资源", false, false, null, delegate ()
        {
            //选中的文件列表
            selectFiles.Clear();
            //实际文件列表
            for (int i = 0; i < resourceScrollRoot.childCount; i++)
            {
                // Hidden pooled rows can still be checked from an earlier listing, so only visible
                // checked rows are taken.
                if (resourceScrollRoot.GetChild(i).gameObject.activeInHierarchy && resourceScrollRoot.GetChild(i).GetComponent<Toggle>().isOn)
                {
                    // The row name is mapped back to its stored file, and the Contains check keeps
                    // each file once in selectFiles.
                    string realFile = projectFileDic[resourceScrollRoot.GetChild(i).name];//文件名=列表映射

                    if (!selectFiles.Contains(realFile))
                    {
                        selectFiles.Add(realFile);
                    }
                }
            }
            for (int i = 0; i < selectFiles.Count; i++)
            {
                ResourceSystem.Instance.DeleteResource(selectFiles[i]);
            }

            // Rebuilding afterwards lists the remaining files and resets the checkmarks and the
            // delete button.
            OnClickCheckResource();
            UISystem.Instance.ShowPopup("已删除", true, false);
        });

    }

}
}
