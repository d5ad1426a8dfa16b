using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the host's scenes and frames, with the server stand-in on a free loopback port.
public class JobTests
{
    static readonly string webHost = Server.Start("--urls", "http://127.0.0.1:0").Urls.First();
    readonly StringWriter log = new();

    public JobTests()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        AppStore.Paid = false;
        Screen.width = 1080;
        Screen.height = 1920;
        Environment.SetEnvironmentVariable("WEB_HOST", webHost);
        typeof(PanelInfo).GetField("alertShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    static void Start(bool activated)
    {
        if (activated) LoginControl.Activate();
        SceneManager.LoadScene("Login", LoadSceneMode.Single);
        Host.Wait(0.1f);
    }

    static void Run(string commands)
    {
        foreach (var line in commands.Split('\n')) Assert.Equal("", Host.Command(line));
    }

    static void WaitFor(Func<bool> done)
    {
        for (var i = 0; i < 600 && !done(); i++) Host.Frame();
        Assert.True(done());
    }

    static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    static void At(float x, float y, string name) =>
        Assert.InRange(Vector2.Distance(new Vector2(x, y), Host.Find(name).transform.anchoredPosition), 0, 0.01f);

    static PlayElement Track(string tag)
    {
        Start(true);
        var element = Get<PlayElement>(tag);
        WaitFor(() => element.Sound != null);
        return element;
    }

    [Fact]
    public void StartLoadsMainWhenActivatedElseSetsUpLoginAndShop()
    {
        Start(false);
        Assert.Equal("Login", Host.Scene);
        Assert.False(Host.Find("InputLayer").activeSelf);
        Assert.Equal("$1.99", Get<Text>("Price").text);
        Start(true);
        Assert.Equal(Scenes.MainScene, Host.Scene);
    }

    [Fact]
    public void EnterCodeShowsInputLayerAndBackReturns()
    {
        Start(false);
        Run("click EnterCode");
        Assert.True(Host.Find("InputLayer").activeSelf);
        Assert.False(Host.Find("ActivationLayer").activeSelf);
        Run("click Back");
        Assert.False(Host.Find("InputLayer").activeSelf);
        Assert.True(Host.Find("ActivationLayer").activeSelf);
    }

    [Fact]
    public void SendCodeIsRefusedOnceAndNeedsACodeAndAServer()
    {
        Start(false);
        Run("click EnterCode\nclick Send");
        var error = Get<Text>("Error");
        Assert.Equal("Enter code", error.text);
        Run("type Code 1234\nclick Send\nclick Send");
        Assert.Contains("coroutine in work", log.ToString());
        WaitFor(() => error.text == "Invalid login or password");
        Assert.False(LoginControl.CheckActivate());
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:1");
        Run("click Send");
        WaitFor(() => error.text == "Connection Error. Please, try again");
    }

    [Fact]
    public void BuyShowsPriceAndActivatesOnlyWhenPaid()
    {
        Start(false);
        Assert.Equal("$1.99", Get<Text>("Price").text);
        Run("click Buy\nwait 0.1");
        Assert.False(LoginControl.CheckActivate());
        Assert.Equal("Login", Host.Scene);
        AppStore.Paid = true;
        Run("click Buy\nwait 0.1");
        Assert.True(LoginControl.CheckActivate());
        Assert.Equal(Scenes.MainScene, Host.Scene);
    }

    [Fact]
    public void RestoreUnpaidStaysLocked()
    {
        Start(false);
        Run("click Restore\nwait 0.1");
        Assert.False(LoginControl.CheckActivate());
        Assert.Contains("Not paid", log.ToString());
    }

    [Fact]
    public void DebugDisableDeactivates()
    {
        LoginControl.Activate();
        LoginControl.DebugDisable();
        Start(false);
        Assert.Equal("Login", Host.Scene);
    }

    [Fact]
    public void ClickOpensAndClosesPanelAndFirstOpenShowsAlertOnce()
    {
        Start(true);
        var panel = Get<PanelInfo>("Panel");
        At(1188, 0, "Panel");
        Run("click OpenPanel");
        Assert.True(Navigation.sharedInstance.MoveActive);
        Run("click OpenPanel\nwait 0.1");
        Assert.False(Navigation.sharedInstance.MoveActive);
        At(0, 0, "Panel");
        Assert.Contains(panel, Navigation.sharedInstance.Elements);
        Assert.True(Host.Find("MenuGroup").activeSelf);
        Assert.Equal("Please allow up to 20 seconds for each track to load", Get<Text>("Message").text);
        At(0, 0, "MessageBox");
        Run("click OK\nclick OpenPanel\nwait 0.1");
        At(1188, 0, "Panel");
        Assert.Empty(Navigation.sharedInstance.Elements);
        Run("click OpenPanel\nwait 0.1");
        At(1188, 0, "MessageBox");
    }

    [Fact]
    public void SwipeOpensAndClosesPanelByDirection()
    {
        Start(true);
        Run("drag SwipeArea up\nwait 0.1");
        Assert.False(Get<PanelInfo>("Panel").isOpen);
        Run("drag SwipeArea left\nwait 0.1");
        At(0, 0, "Panel");
        Run("drag SwipeArea right\nwait 0.1");
        At(1188, 0, "Panel");
    }

    [Fact]
    public void PopupHidesToTitleAndOpensByClickAndSwipe()
    {
        Start(true);
        Run("click PopupTitle\nclick PopupTitle\nwait 1.2");
        At(0, 0, "Popup");
        Assert.Equal("close", Get<Image>("PopupTitle").sprite.name);
        Run("click PopupTitle\nwait 1.2");
        At(0, -1536, "Popup");
        Assert.Equal("open", Get<Image>("PopupTitle").sprite.name);
        Run("drag PopupTitle up\nwait 1.2");
        At(0, 0, "Popup");
        Run("drag PopupTitle down\nwait 1.2");
        At(0, -1536, "Popup");
    }

    [Fact]
    public void BackHidesTheElementOpenedLast()
    {
        Start(true);
        Run("click OpenPanel\nwait 0.1\nclick BackButton\nwait 0.1");
        At(1188, 0, "Panel");
        At(0, 0, "MessageBox");
        Run("click BackButton\nwait 0.1");
        At(1188, 0, "MessageBox");
    }

    [Fact]
    public void ResizeComputesHidePositionsAgain()
    {
        Start(true);
        Run("resize 720 1280\nwait 0.1");
        At(792, 0, "Panel");
        Assert.Equal(new Vector2(0, -1024), Get<PopupInfo>("Popup").HidePos);
        Run("click OpenPanel\nwait 0.1\nclick PopupTitle\nwait 1.2\nclick PopupTitle\nwait 1.2\nresize 1080 1920\nwait 0.1");
        At(0, 0, "Panel");
        At(0, -1536, "Popup");
    }

    [Theory]
    [InlineData(Side.Left, -110, 0)]
    [InlineData(Side.Right, 110, 0)]
    [InlineData(Side.Up, 0, 220)]
    [InlineData(Side.Down, 0, -220)]
    public void PanelPlacerHidesTowardsEachSide(Side side, float x, float y)
    {
        Assert.Equal(new Vector2(x, y), PanelPlacer.GetPanelHidePosition(side, new Rect(0, 0, 100, 200), 110));
    }

    [Fact]
    public void ElementsMoveManagerFindsPanelsAndAddsTriggerListeners()
    {
        Start(true);
        var manager = ElementsMoveManager.sharedInstance;
        Assert.Same(Get<PanelInfo>("Panel"), manager.GetPanelUIElement("Panel"));
        Assert.Null(manager.GetPanelUIElement("Unknown"));
        var clicked = false;
        manager.AddEventTriggerListener(Host.Find("SwipeArea").AddComponent<EventTrigger>(), EventTriggerType.PointerClick, _ => clicked = true);
        Run("click SwipeArea");
        Assert.True(clicked);
    }

    [Fact]
    public void SoundListIsStoredThenUpToDateAndFailureIsShown()
    {
        Track("rain");
        Assert.StartsWith("[{\"Name\":\"bell\"", PlayerPrefs.GetString("AudioList"));
        Assert.DoesNotContain("UpToDate", log.ToString());
        Track("rain");
        Assert.Contains("UpToDate", log.ToString());
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:1");
        Start(true);
        WaitFor(() => log.ToString().Contains("Server error"));
        Assert.StartsWith("[{\"Name\":\"bell\"", PlayerPrefs.GetString("AudioList"));
        PlayerPrefs.DeleteAll();
        Start(true);
        WaitFor(() => Get<Text>("Message").text.EndsWith("Extra Sounds will not be downloaded"));
    }

    [Fact]
    public void TracksAndStreamedClipsAndBytesDownload()
    {
        Assert.Equal(1.5f, Track("rain").Sound.length, 2);
        Assert.Equal(1f, Get<PlayElement>("bell").Sound.length, 2);
        Assert.Equal("bell", Get<PlayElement>("bell").Title);
        var download = new StreamAudioDownload(webHost.Substring(7) + "/sounds/bell.ogg", null);
        AudioClip clip = null;
        byte[] bytes = null;
        AudioControl.sharedInstance.StartCoroutine(download.GetData(c => clip = c));
        AudioControl.sharedInstance.StartCoroutine(download.GetBytes(b => bytes = b));
        WaitFor(() => clip != null && bytes != null);
        Assert.Equal(1f, clip.length, 2);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "sounds", "bell.ogg")), bytes);
        var answered = false;
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:1");
        AudioControl.sharedInstance.StartCoroutine(download.GetData(c => answered = c == null));
        WaitFor(() => answered);
    }

    [Fact]
    public void PlayAndPauseShowSpritesAndWidgetUntilClipEnds()
    {
        var bell = Track("bell");
        Run("click bell.play\nwait 0.1");
        Assert.True(bell.audioSource.isPlaying);
        Assert.Equal("pause", Get<Image>("bell.play").sprite.name);
        Assert.Equal("bell", Get<Text>("NowPlaying").text);
        Run("click bell.play");
        Assert.False(bell.audioSource.isPlaying);
        Assert.Equal("play", Get<Image>("bell.play").sprite.name);
        Assert.Equal("", Get<Text>("NowPlaying").text);
        Run("click bell.play\nwait 1.2");
        Assert.False(bell.audioSource.isPlaying);
        Assert.Equal(0, bell.audioSource.time);
        Assert.Equal("play", Get<Image>("bell.play").sprite.name);
        Assert.Equal("", Get<Text>("NowPlaying").text);
    }

    [Fact]
    public void LoopKeepsPlayingWithFadeUntilTurnedOff()
    {
        var bell = Track("bell");
        Run("click bell.loop\nclick bell.play\nwait 1.2");
        Assert.True(bell.audioSource.isPlaying);
        Assert.InRange(bell.audioSource.time, 0.1f, 0.3f);
        Assert.Equal("loop-on", Get<Image>("bell.loop").sprite.name);
        Assert.InRange(bell.audioSource.volume, 0.001f, 0.2f);
        Run("click bell.loop");
        Assert.Equal("loop-off", Get<Image>("bell.loop").sprite.name);
        Assert.Equal(1, bell.otherAudioSource.volume);
        Run("wait 1.2");
        Assert.False(bell.audioSource.isPlaying);
    }

    [Fact]
    public void VolumeSliderSetsBothSourcesAndWidget()
    {
        var bell = Track("bell");
        Run("click bell.play\ntype bell.volume 0.5");
        Assert.Equal(0.5f, bell.audioSource1.volume);
        Assert.Equal(0.5f, bell.audioSource2.volume);
        Assert.Equal("50%", Get<Text>("NowVolume").text);
    }

    [Fact]
    public void RatingShowsAfterTwoHoursThenNotWithinADay()
    {
        Start(true);
        var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.InRange(PlayerPrefs.GetInt("FirstStart"), now - 5, now);
        LoginControl.AskRating();
        Assert.False(PlayerPrefs.HasKey("LastRequest"));
        PlayerPrefs.SetInt("FirstStart", now - 7300);
        LoginControl.AskRating();
        Assert.Contains("Showing rating", log.ToString());
        PlayerPrefs.SetInt("LastRequest", now - 100);
        LoginControl.AskRating();
        Assert.Equal(now - 100, PlayerPrefs.GetInt("LastRequest"));
        PlayerPrefs.SetInt("LastRequest", now - 90000);
        LoginControl.AskRating();
        Assert.InRange(PlayerPrefs.GetInt("LastRequest"), now, now + 5);
    }
}
