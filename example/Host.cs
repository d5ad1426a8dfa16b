// The host: Unity's part for this app and no more. It builds the scenes that Unity would load (Login
// at start, Main when the app asks for it), runs the frames at 60 a second and passes typed commands
// on as input: click NAME, drag NAME left|right|up|down, type NAME TEXT, wait SECONDS, resize W H, show NAME.
using System.Collections.Concurrent;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame of simulated time. Frame sleeps (int)(FrameTime * 1000) = 16 ms, so wall-clock
    /// pacing runs slightly faster than 60 frames a second, while Engine.Frame is always passed
    /// this exact step.
    /// </summary>
    public const float FrameTime = 1f / 60;
    public const string SoundListURL = "https://sounds.example/cmsgames/SoundList.php";
    public static readonly string[] Tracks = { "bell", "rain" };
    /// <summary>
    /// Name of the scene built last. Frame sets it from SceneManager.loading before building, and
    /// it stays null until the first Frame runs.
    /// </summary>
    public static string Scene;
    const string Usage = "usage: click NAME, drag NAME left|right|up|down, type NAME TEXT, wait SECONDS, resize W H, show NAME (a NAME of this scene)";

    /// <summary>
    /// Every object made for the current scene, keyed by name. A later Make with the same name
    /// replaces the earlier entry, so Find then returns the newer object. Cleared on each scene
    /// switch.
    /// </summary>
    static readonly Dictionary<string, GameObject> objects = new();
    /// <summary>
    /// Rects sized to the screen when made; the resize command sets every one of them to the new
    /// width and height.
    /// </summary>
    static readonly List<RectTransform> fullScreen = new();

    /// <summary>
    /// Commands are read on a second thread so the frame loop keeps running while no input is
    /// waiting. Each loop pass takes at most one command and then runs one frame.
    /// </summary>
    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            // End of input marks the queue complete. IsCompleted turns true only once every queued
            // line has also been taken, so the last commands are still handled before Main
            // returns.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // Only records the name; the Login scene is built at the start of the first Frame.
        SceneManager.LoadScene("Login", LoadSceneMode.Single);
        while (!lines.IsCompleted)
        {
            // TryTake does not block, so with no pending line the loop still runs a frame. Empty
            // answers, the usual success result, print nothing, while the usage text or "NAME is
            // not active" is written out.
            if (lines.TryTake(out var line) && Command(line) is { Length: > 0 } answer) Console.WriteLine(answer);
            Frame();
        }
    }

    /// <summary>
    /// A requested scene is built at the start of a frame, before the engine step, so a LoadScene
    /// issued during a frame takes effect on the next one. The old scene's names are dropped first,
    /// so commands reach only objects of the new scene.
    /// </summary>
    public static void Frame()
    {
        if (SceneManager.loading != null)
        {
            Scene = SceneManager.loading;
            SceneManager.loading = null;
            Engine.Clear();
            objects.Clear();
            fullScreen.Clear();
            // Only the Main scene name selects BuildMain; any other requested name builds the
            // Login scene.
            if (Scene == Scenes.MainScene) BuildMain();
            else BuildLogin();
        }
        Engine.Frame(FrameTime);
        Thread.Sleep((int)(FrameTime * 1000));
    }

    public static void Wait(float seconds)
    {
        // Runs frames while the counter is below seconds / FrameTime, so a fractional count rounds
        // up: wait 0.025 gives 1.5 and thus 2 frames. A time of zero or less runs none.
        for (var i = 0; i < seconds / FrameTime; i++) Frame();
    }

    /// <summary>
    /// Null for a name not made in the current scene.
    /// </summary>
    public static GameObject Find(string name) => objects.GetValueOrDefault(name);

    public static string Command(string line)
    {
        // The split makes at most three parts, so the last part keeps its inner spaces: "type Code
        // 12 34" gives the text "12 34".
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 1 && words[0] == "wait")
        {
            // Invariant culture makes "0.5" parse with a dot whatever the machine's locale.
            Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
            return "";
        }
        // Needs both numbers; "resize 800" falls through to the name lookup instead. ResizeWindow
        // sees the new size on its next Update and then raises OnResolutionChanged.
        if (words.Length > 2 && words[0] == "resize")
        {
            Screen.width = int.Parse(words[1]);
            Screen.height = int.Parse(words[2]);
            foreach (var rect in fullScreen) rect.rect = new Rect(0, 0, Screen.width, Screen.height);
            return "";
        }
        // Every other command needs a NAME of the current scene. A lone word or an unknown name
        // gives the usage text, as does an unknown verb further down.
        var go = words.Length > 1 ? Find(words[1]) : null;
        if (go == null) return Usage;
        // activeInHierarchy also counts inactive parents, so a button under the Login InputLayer
        // is refused until that layer is shown. Type and show still work on inactive objects.
        if (words[0] is "click" or "drag" && !go.activeInHierarchy) return go.name + " is not active";
        switch (words[0])
        {
            case "click":
                // Calls every click handler component on the object, such as a Button, whose
                // handler invokes its onClick listeners.
                foreach (var handler in go.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
                return "";
            case "drag" when words.Length > 2:
                // The drag is acted out over three frames: press at the origin, move 200 pixels
                // the given way while held, then release. Per-frame readers of the mouse thus see
                // a start, a held move and an end, and 200 is over SwipeManager's default
                // MinSwipeDistance of 50.
                Input.mousePosition = Vector2.zero;
                Input.mousePressed = true;
                Frame();
                Input.mousePosition = words[2] switch
                {
                    "left" => new Vector2(-200, 0),
                    "right" => new Vector2(200, 0),
                    "up" => new Vector2(0, 200),
                    _ => new Vector2(0, -200)
                };
                Frame();
                // Drag handlers run after the move frame and before the release.
                foreach (var handler in go.GetComponents<IDragHandler>()) handler.OnDrag(new PointerEventData());
                // Releasing and running one more frame lets per-frame code see the button up;
                // SwipeManager then resets its direction to Null.
                Input.mousePressed = false;
                Frame();
                return "";
            case "type" when words.Length > 2:
                // An InputField takes the text as is. Otherwise the object is treated as a Slider
                // and the text is parsed as its value, which fires onValueChanged only when the
                // value differs.
                var input = go.GetComponent<InputField>();
                if (input != null) input.text = words[2];
                else go.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                return "";
            case "show":
                // The first source that exists gives the text: an InputField's text, then a
                // Slider's value, then the text of a Text on the object or its children.
                var text = go.GetComponent<InputField>()?.text ?? go.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture)
                    ?? go.GetComponentInChildren<Text>()?.text;
                var sprite = go.GetComponent<Image>()?.sprite?.name;
                // The text is quoted and left out when none was found; an Image with a sprite adds
                // e.g. ", sprite play".
                return $"{go.name}: active {go.activeInHierarchy}, position {go.transform.anchoredPosition}"
                    + (text == null ? "" : $", text \"{text}\"") + (sprite == null ? "" : $", sprite {sprite}");
        }
        return Usage;
    }

    /// <summary>
    /// Creates an object and registers it under its name; a null parent leaves it at the top. A
    /// full-screen object gets a rect the size of the current screen and is kept in fullScreen for
    /// later resizes.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool isFullScreen = false)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        objects[name] = go;
        if (isFullScreen)
        {
            go.transform.rect = new Rect(0, 0, Screen.width, Screen.height);
            fullScreen.Add(go.transform);
        }
        return go;
    }

    /// <summary>
    /// Makes a new child object holding only component T and returns that component.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Button MakeButton(string name, GameObject parent, Sprite sprite = null)
    {
        var go = Make(name, parent);
        // The Image goes first so that the Button's image property finds it; sprite may be null.
        go.AddComponent<Image>().sprite = sprite;
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Builds the Login scene with ActivationLayer shown and InputLayer hidden at start. The code
    /// field, the Send button wired to request.SendCode and the error text all sit under
    /// InputLayer.
    /// </summary>
    static void BuildLogin()
    {
        var root = Make("Login", null);
        var activationLayer = Make("ActivationLayer", root);
        activationLayer.AddComponent<LayerActivation>();
        var inputLayer = Make("InputLayer", root);
        inputLayer.AddComponent<LayerInput>();
        inputLayer.SetActive(false);

        var request = root.AddComponent<Request>();
        request.text = Add<InputField>("Code", inputLayer);
        MakeButton("Send", inputLayer).onClick.AddListener(request.SendCode);
        request.errorText = Add<Text>("Error", inputLayer);

        var controller = root.AddComponent<LayerController>();
        // Each pair gives a LayerController field name and the object or component handed to
        // Engine.Serialize for it.
        foreach (var (field, value) in new (string, object)[]
        {
            ("InputLayer", inputLayer), ("ActivationLayer", activationLayer),
            ("EnterCodeButton", MakeButton("EnterCode", activationLayer)), ("RestoreButton", MakeButton("Restore", activationLayer)),
            ("BuyButton", MakeButton("Buy", activationLayer)), ("BuyPrice", Add<Text>("Price", activationLayer)),
            ("BackButton", MakeButton("Back", inputLayer))
        })
            Engine.Serialize(controller, field, value);
    }

    /// <summary>
    /// Builds the Main scene on one root that holds the scene-wide scripts, then adds the sound
    /// panel, the player popup and the message box, which are handed last to ElementsMoveManager.
    /// </summary>
    static void BuildMain()
    {
        var root = Make(Scenes.MainScene, null);
        var navigation = root.AddComponent<Navigation>();
        navigation.MenuGroup = Make("MenuGroup", root);
        MakeButton("BackButton", navigation.MenuGroup).onClick.AddListener(navigation.Back);
        // MenuGroup starts hidden, so "click BackButton" answers that it is not active until
        // something shows the group.
        navigation.MenuGroup.SetActive(false);
        root.AddComponent<SwipeManager>();
        root.AddComponent<ResizeWindow>();

        var audio = root.AddComponent<AudioControl>();
        // Sprites carry names so that the show command can report which one an Image holds.
        audio.playSprite = new Sprite { name = "play" };
        audio.pauseSprite = new Sprite { name = "pause" };
        audio.loopOnSprite = new Sprite { name = "loop-on" };
        audio.loopOffSprite = new Sprite { name = "loop-off" };
        audio.SoundListURL = SoundListURL;

        var panelObject = Make("Panel", root, true);
        var panel = panelObject.AddComponent<PanelInfo>();
        panel.showAlertText = true;
        Add<Text>("PanelTitle", panelObject).text = "Sounds";
        // One track per entry of Tracks, in that order; AudioControl later matches sound-list
        // names against each track's TAG.
        audio.Elements = Tracks.Select(tag => MakeTrack(tag, panelObject, audio)).ToArray();
        // The panel opens by clicking OpenPanel or by a left swipe over SwipeArea, and a right
        // swipe closes it.
        MakeButton("OpenPanel", root).gameObject.AddComponent<ClickTrigger>().Element = panel;
        var swipe = Make("SwipeArea", root).AddComponent<SwipeTrigger>();
        swipe.Element = panel;
        swipe.OpenSwipe = SwipeDirection.Left;
        swipe.CloseSwipe = SwipeDirection.Right;

        var popupObject = Make("Popup", root, true);
        var popup = popupObject.AddComponent<PopupInfo>();
        var popupTitle = Make("PopupTitle", popupObject);
        popupTitle.AddComponent<Text>().text = "Player";
        popup.OpenSprite = new Sprite { name = "open" };
        popup.CloseSprite = new Sprite { name = "close" };
        popup.SwitchButton = popupTitle.AddComponent<Image>();
        // The popup's switch image starts on the open sprite.
        popup.SwitchButton.sprite = popup.OpenSprite;
        var hideTrigger = popupTitle.AddComponent<HideTrigger>();
        hideTrigger.popup = popup;
        hideTrigger.OpenSwipe = SwipeDirection.Up;
        hideTrigger.CloseSwipe = SwipeDirection.Down;
        var widget = root.AddComponent<PlayerWidget>();
        widget.Title = Add<Text>("NowPlaying", popupObject);
        widget.Volume = Add<Text>("NowVolume", popupObject);

        var messageBoxObject = Make("MessageBox", root, true);
        var messageBox = messageBoxObject.AddComponent<MessageBox>();
        messageBox.MessageText = Add<Text>("Message", messageBoxObject);
        MakeButton("OK", messageBoxObject).gameObject.AddComponent<ClickTrigger>().Element = messageBox;

        root.AddComponent<ElementsMoveManager>().UIElements = new ElementInfo[] { panel, popup, messageBox };
    }

    /// <summary>
    /// Builds a track's objects named from its tag, e.g. bell.title, bell.play, bell.loop and
    /// bell.volume for "bell", with two AudioSources on the track object itself.
    /// </summary>
    static PlayElement MakeTrack(string tag, GameObject parent, AudioControl audio)
    {
        var go = Make(tag, parent);
        var element = go.AddComponent<PlayElement>();
        element.TAG = tag;
        element.audioSource1 = go.AddComponent<AudioSource>();
        element.audioSource2 = go.AddComponent<AudioSource>();
        // The title Text is handed over by field name through Engine.Serialize; the other parts
        // are assigned directly.
        Engine.Serialize(element, "text", Add<Text>(tag + ".title", go));
        element.description = Add<Text>(tag + ".description", go);
        element.playButton = MakeButton(tag + ".play", go, audio.playSprite);
        element.loopButton = MakeButton(tag + ".loop", go, audio.loopOffSprite);
        element.slider = Add<Slider>(tag + ".volume", go);
        // Tracks start at value 1, so PlayerWidget shows "100%" for a track played untouched.
        element.slider.value = 1;
        return element;
    }
}
