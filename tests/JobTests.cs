/*
 * Drives the NORTERIX app end to end through the stub player: each test builds a Player from
 * src/Layout.txt, gives it a fresh temporary data folder, captures everything printed to the
 * console, and types text commands such as click, send, show, wait and drag. Run clears the
 * capture before each batch, so a test's assertions see only the output of that batch. The tests
 * run one at a time because they share static state: Application.persistentDataPath, the console
 * writer and singletons such as SystemManager.Instance and CameraDevice.Instance.
 */
using System;
using System.IO;
using NORTERIX;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player on the real layout, with its own data folder, and types commands.</summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Recognition metadata for the tests. Its prefix names the downloaded files (xihu_audio,
    /// xihu_image, xihu_model) and the model clone xihu(Clone). The order of its foods is the
    /// carousel order that later tests count on.
    /// </summary>
    const string Xihu = "{\"prefix\":\"xihu\",\"title\":\"西湖\",\"text\":\"西湖位于杭州城西。\",\"audio\":\"narration\",\"image\":\"xihu\",\"foods\":[{\"name\":\"西湖醋鱼\",\"image\":\"cuyu\"},{\"name\":\"龙井虾仁\",\"image\":\"xiaren\"},{\"name\":\"东坡肉\",\"image\":\"dongporou\"}]}";
    const string Menu = "Canvas/MenuPanel/", Buttons = Menu + "MenuObj/Scroll View/Viewport/Content/", Resources = Menu + "CheckResourcePanel/";
    /// <summary>
    /// Content is the model that recognition places under CloudImageTarget, named by the prefix
    /// plus (Clone).
    /// </summary>
    const string Content = "CloudImageTarget/xihu(Clone)/", City = "Canvas/CityPanel/CityBar/", Play = City + "Systemplayer/Button", Drag = "Canvas/FoodPanel/Drag";
    readonly StringWriter output = new StringWriter();
    readonly Player player;

    public JobTests()
    {
        // This is set before the Player exists, so PlayerPrefs and the resource files start empty.
        // The PlayerPrefs stub reloads whenever this path changes, so prefs never carry over from
        // one test to the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Debug.Log writes to the console, so the redirect puts every log line and show listing
        // into output.
        Console.SetOut(output);
        // The search climbs from the test binary folder until a parent folder holds
        // src/Layout.txt.
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "Layout.txt"))) dir = Path.GetDirectoryName(dir);
        player = new Player(Path.Combine(dir, "src", "Layout.txt"));
    }

    /// <summary>
    /// Deletes this test's data folder and everything in it. The next constructor replaces the
    /// path.
    /// </summary>
    public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

    string Run(params string[] lines)
    {
        // Clearing first makes the returned text hold only the output of these lines, which run in
        // the order given.
        output.GetStringBuilder().Clear();
        foreach (string line in lines) player.Run(line);
        return output.ToString();
    }

    /// <summary>
    /// A closed panel is expected to be absent from GameObject.Find, as InfoPanelsOpenAndClose
    /// checks. This is why Shown can test visibility.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;
    static string TextOf(string path) => GameObject.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Null when no navigation system is current, as MissingBundleOnTheServerShowsAFailure expects.
    /// </summary>
    static NavigationSystem Navigation() => SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation);
    /// <summary>
    /// The one-second wait lets the download and loading finish. Right after the result arrives the
    /// Download text reads only 33.3 %.
    /// </summary>
    void Recognise(string metadata = Xihu) => Run("send CloudRecognition OnNewSearchResult " + metadata, "wait 1");
    /// <summary>
    /// Sends EnterSubSystem to Main directly after the click, so the page opens without waiting for
    /// anything else.
    /// </summary>
    void Open(string button) => Run("click " + Content + "Main/" + button, "send " + Content + "Main EnterSubSystem");

    [Fact]
    public void StartShowsFrameNoticeMenuAndRecordControls()
    {
        foreach (string path in new[] { "Back/Background", "Notice", "MenuObj/MenuOption/MenuButton", "RecoPanel/Video", "RecoPanel/Camera" })
            Assert.True(Shown(Menu + path), path);
        // The Notice/Light child is hidden at start even though Notice itself is shown.
        Assert.False(Shown(Menu + "Notice/Light"));
    }

    [Fact]
    public void MenuOpensAndCloses()
    {
        // show prints the MenuObj components, so the animator's last trigger tells whether the
        // menu is opening or closing.
        Assert.Contains("trigger=show", Run("click " + Menu + "MenuObj/MenuOption/MenuButton", "show " + Menu + "MenuObj"));
        Assert.Contains("trigger=hide", Run("click " + Menu + "MenuObj/MenuOption/CloseButton", "show " + Menu + "MenuObj"));
        Assert.True(Shown(Menu + "MenuObj/MenuOption/MenuButton"));
    }

    [Theory]
    [InlineData("help", "HelpPanel")]
    [InlineData("notice", "NoticePanel")]
    [InlineData("about", "AboutPanel")]
    public void InfoPanelsOpenAndClose(string button, string panel)
    {
        Run("click " + Buttons + button);
        Assert.True(Shown(Menu + panel));
        Run("click " + Menu + panel + "/Close");
        Assert.False(Shown(Menu + panel));
    }

    [Fact]
    public void MoreOpensTheProductPage() => Assert.Contains("OpenURL http://p.ued.example/AR-Picture/index.html", Run("click " + Buttons + "more"));

    [Fact]
    public void OpenLightSwitchesTheTorch()
    {
        // CameraDevice.Instance lives across tests, so each assertion sets the torch state before
        // checking it.
        Run("send RecoManager OpenLight true");
        Assert.True(CameraDevice.Instance.torch);
        Run("send RecoManager OpenLight false");
        Assert.False(CameraDevice.Instance.torch);
    }

    [Fact]
    public void RecordingTurnsScreenshotsOffUntilItEnds()
    {
        // While recording, a Camera click must ask for no screenshot. Once the second Video click
        // ends recording, the same click asks for one again.
        string recording = Run("click " + Menu + "RecoPanel/Video", "click " + Menu + "RecoPanel/Camera");
        Assert.Contains("recording began", recording);
        Assert.DoesNotContain("screenshot", recording);
        string stopped = Run("click " + Menu + "RecoPanel/Video", "click " + Menu + "RecoPanel/Camera");
        Assert.Contains("recording ended", stopped);
        Assert.Contains("screenshot asked for", stopped);
    }

    [Fact]
    public void ScreenshotIsAskedFor() => Assert.Contains("screenshot asked for", Run("click " + Menu + "RecoPanel/Camera"));

    [Fact]
    public void RecognitionDownloadsLoadsAndEntersTheNavigation()
    {
        Assert.Contains("\"33.3 %\"", Run("send CloudRecognition OnNewSearchResult " + Xihu, "show " + Menu + "Download"));
        // The loading text and the CloudImageTarget/Loading object are checked 0.1 s in, before
        // the one-second wait finishes the load.
        string loading = Run("wait 0.1", "show");
        Assert.Contains("Load/Size \"数据加载中\"", loading);
        Assert.Contains("CloudImageTarget/Loading", loading);
        Run("wait 1");
        // The three files are named by the prefix and listed in this order.
        Assert.Equal(new[] { "xihu_audio", "xihu_image", "xihu_model" }, ResourceSystem.Instance.GetLocalResourceFileName());
        // Two lookups: the pref stored under xihu_model is itself a key, and the float saved under
        // that key must be positive.
        Assert.True(PlayerPrefs.GetFloat(PlayerPrefs.GetString("xihu_model")) > 0);
        Assert.Contains("trigger=startAnimator", Run("show " + Content + "Main"));
        Assert.False(Shown(Menu + "Back/Background") || Shown(Menu + "Load"));
    }

    [Fact]
    public void MissingBundleOnTheServerShowsAFailure()
    {
        // No bundle exists for this prefix, so a failure popup shows and no navigation system
        // starts.
        Recognise("{\"prefix\":\"nowhere\"}");
        Assert.Equal("资源下载失败", TextOf("Canvas/Popup/Message"));
        Assert.Null(Navigation());
    }

    [Fact]
    public void LostPausesAndFoundResumes()
    {
        Recognise();
        // On loss the Main animator is paused with speed 0 and the menu background returns. On
        // finding it again the animator restarts at speed 1.
        Assert.Contains("speed=0", Run("send CloudImageTarget OnTrackingLost", "show " + Content + "Main"));
        Assert.True(Shown(Menu + "Back/Background"));
        Assert.Contains("trigger=restart speed=1", Run("send CloudImageTarget OnTrackingFound", "show " + Content + "Main"));
        Assert.True(CloudRecoTrackableEventHandler.Instance.focusOn);
    }

    [Fact]
    public void ButtonStartsQuitAnimationAndItsEndEntersTheSubSystemOnce()
    {
        Recognise();
        Assert.Contains("trigger=quitAnimator", Run("click " + Content + "Main/CityButton", "show " + Content + "Main"));
        Run("send " + Content + "Main EnterSubSystem");
        Assert.True(Shown(Content + "Scenery") && Shown("Canvas/CityPanel"));
        // The test keeps the city subsystem, goes back, and opens it again. The same instance must
        // come back, so entering did not create a second one.
        SubSystem city = Navigation().currentSubSystem;
        Run("click Canvas/TopPanel/Back");
        Open("CityButton");
        Assert.Same(city, Navigation().currentSubSystem);
    }

    [Fact]
    public void PlacePageShowsThePlaceAndPlaysItsNarration()
    {
        Recognise();
        Open("CityButton");
        Assert.Contains("sprite=xihu 512x256", Run("show " + City + "Image"));
        Assert.Contains("clip=narration playing", Run("click " + Play, "show " + City + "Systemplayer"));
        Assert.Contains("clip=narration paused", Run("click " + Play, "show " + City + "Systemplayer"));
        // Play is clicked once more to resume from the pause, and four seconds let the narration
        // reach its end. The stub AudioSource then stops and rewinds, the Play icon returns and
        // the PlayerListener is disabled.
        Run("click " + Play, "wait 4");
        Assert.True(Shown(Play + "/Play"));
        Assert.False(GameObject.Find(City + "Systemplayer").GetComponent<PlayerListener>().enabled);
        Run("click " + Play, "click Canvas/TopPanel/Back");
        // After Back the city panel can no longer be found by path, so the test reaches its
        // AudioSource through cityPanel.panelRoot. Leaving the page must have stopped the
        // narration.
        Assert.False(UISystem.Instance.cityPanel.panelRoot.Find("CityBar/Systemplayer").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PlacePageReopensWithTheCachedImageAndStopped()
    {
        Recognise();
        Open("CityButton");
        // foodSpriteMap caches the place image by prefix. Reopening the page must reuse this same
        // Sprite instead of loading a new one.
        Sprite sprite = UISystem.Instance.foodSpriteMap["xihu"];
        Run("click " + Play, "wait 1", "click Canvas/TopPanel/Back");
        Open("CityButton");
        Assert.Same(sprite, GameObject.Find(City + "Image").GetComponent<Image>().sprite);
    }

    [Fact]
    public void FoodPageWalksThroughOnceThenReopensAtTheSettledFood()
    {
        Recognise();
        Open("FoodButton");
        string carousel = Run("click Canvas/FoodPanel/Explain/One", "click Canvas/FoodPanel/Explain/Two", "show " + Drag);
        // show lists the carousel items; the third, 东坡肉, sits at x=600.
        Assert.Contains("Drag/东坡肉 x=600 sprite=dongporou", carousel);
        Assert.True(Shown(Content + "Dishes"));
        // A -300 drag moves one item along. The page remembers it, so on reopening the explanation
        // is skipped and 龙井虾仁, the second food, is current.
        Run("drag " + Drag + " -300", "click Canvas/TopPanel/Back");
        Open("FoodButton");
        Assert.False(Shown("Canvas/FoodPanel/Explain"));
        Assert.Contains("Drag/龙井虾仁 sprite=xiaren", Run("show " + Drag));
    }

    [Fact]
    public void CarouselStopsAtBothEnds()
    {
        Recognise();
        Open("FoodButton");
        // A +900 drag leaves the first food current and a -5000 drag stops at the last, so the
        // carousel neither wraps nor goes past either end.
        Run("click Canvas/FoodPanel/Explain/One", "click Canvas/FoodPanel/Explain/Two", "drag " + Drag + " 900");
        Assert.Equal("西湖醋鱼", UISystem.Instance.foodPanel.currentDragItemName);
        Run("drag " + Drag + " -5000");
        Assert.Equal("东坡肉", UISystem.Instance.foodPanel.currentDragItemName);
    }

    [Fact]
    public void BackClosesThePageExitsTheSubSystemAndPlaysTheIntro()
    {
        Recognise();
        Open("AnimationButton");
        Assert.Contains("trigger=startAnimator", Run("click Canvas/TopPanel/Back", "show " + Content + "Main"));
        Assert.False(Shown("Canvas/AudioMenuPanel") || Shown("Canvas/TopPanel") || Shown(Content + "Boat"));
        // Back leaves Main with its intro trigger, hides the page's panels and the Boat model, and
        // empties the subsystem stack.
        Assert.Empty(Navigation().systemStack);
    }

    [Fact]
    public void AnimationPlaysWithItsMusicAndShowsTheAudioMenu()
    {
        Recognise();
        Open("AnimationButton");
        Assert.Contains("trigger=play speed=1 clip=bgm playing", Run("show " + Content + "Boat"));
        Assert.True(Shown("Canvas/AudioMenuPanel"));
    }

    [Fact]
    public void LostAndFoundInsideASubSystemPauseAndResumeIt()
    {
        Recognise();
        Open("AnimationButton");
        // Inside a subsystem, losing the target pauses both the Boat animator and its music while
        // the TopPanel stays up. Finding it again resumes both.
        Assert.Contains("speed=0 clip=bgm paused", Run("send CloudImageTarget OnTrackingLost", "show " + Content + "Boat"));
        Assert.True(Shown("Canvas/TopPanel"));
        Assert.Contains("speed=1 clip=bgm playing", Run("send CloudImageTarget OnTrackingFound", "show " + Content + "Boat"));
    }

    [Fact]
    public void ResourcesAreListedSelectedAndDeletedAfterConfirmation()
    {
        Recognise();
        Run("click " + Buttons + "file");
        // Rows are labelled by the title, not the prefix, and the select-all label counts the
        // three files.
        Assert.Equal("西湖_audio", TextOf(Resources + "Viewport/Content/Item0/Label"));
        Assert.Equal("全选(3)", TextOf(Resources + "Bottom/SelectAll/Label"));
        // With no row checked the player refuses the Delete tap.
        Assert.Contains("no tap: Delete", Run("click " + Resources + "Bottom/Delete"));
        Run("click " + Resources + "Viewport/Content/Item0", "click " + Resources + "Bottom/SelectAll");
        Assert.True(Shown(Resources + "Bottom/SelectAll/Background/Checkmark"));
        // Cancel leaves all three files. OK deletes them, clears the xihu_model pref and shows the
        // empty-list tip.
        Run("click " + Resources + "Bottom/Delete", "click Canvas/Popup/Cancel");
        Assert.Equal(3, ResourceSystem.Instance.GetLocalResourceFileName().Count);
        Run("click " + Resources + "Bottom/Delete", "click Canvas/Popup/OK");
        Assert.Empty(ResourceSystem.Instance.GetLocalResourceFileName());
        Assert.Equal("", PlayerPrefs.GetString("xihu_model"));
        Assert.True(Shown(Resources + "Tip"));
        Run("click Canvas/Popup/OK", "click " + Resources + "CloseButton");
        Assert.False(Shown(Resources));
    }

    [Fact]
    public void CheckedRowDeletesItsOwnFileWhenDisplayNamesRepeat()
    {
        Recognise();
        // The second target shares the title, so both sets of rows carry the same labels. With six
        // files listed, Item3 is the row for xihu_audio, and only that file may go.
        Recognise("{\"prefix\":\"leifeng\",\"title\":\"西湖\"}");
        Run("click " + Buttons + "file", "click " + Resources + "Viewport/Content/Item3", "click " + Resources + "Bottom/Delete", "click Canvas/Popup/OK");
        Assert.DoesNotContain("xihu_audio", ResourceSystem.Instance.GetLocalResourceFileName());
        Assert.Equal(5, ResourceSystem.Instance.GetLocalResourceFileName().Count);
    }

    [Fact]
    public void NewTargetQuitsAndReleasesTheCurrentOne()
    {
        Recognise();
        NavigationSystem first = Navigation();
        Open("CityButton");
        // Recognising another target quits the current navigation, empties the sprite cache and
        // replaces the clone. A later result for the old target then leaves the Download panel
        // hidden.
        Recognise("{\"prefix\":\"leifeng\",\"title\":\"雷峰塔\"}");
        Assert.False(first.isSystemActive);
        Assert.Empty(UISystem.Instance.foodSpriteMap);
        Assert.False(Shown("CloudImageTarget/xihu(Clone)"));
        Assert.True(Shown("CloudImageTarget/leifeng(Clone)/Main"));
        Assert.Contains("no active object", Run("send CloudRecognition OnNewSearchResult " + Xihu, "show " + Menu + "Download"));
    }

    [Fact]
    public void ActivityMessagesShowAndRecordingReachesTheActivity()
    {
        // An activity message appears as a popup with only an OK button.
        Run("send RecoManager OnMsgReceived 录像已保存");
        Assert.Equal("录像已保存", TextOf("Canvas/Popup/Message"));
        Assert.False(Shown("Canvas/Popup/Cancel"));
        // The AndroidJavaObject stub prints the class name and method, so these lines show the
        // calls reached currentActivity. The camera ends up initialised once recording stops.
        string calls = Run("send RecoManager StartRecord", "send RecoManager StopRecord");
        Assert.Contains("currentActivity.startRecord()", calls);
        Assert.Contains("currentActivity.stopRecord()", calls);
        Assert.True(CameraDevice.Instance.initialised);
    }
}
