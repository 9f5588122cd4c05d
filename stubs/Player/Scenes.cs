// The host's part, standing in for the engine's scene files: one builder a scene, making the main
// camera, then the objects, fields and event wiring that the game's scripts look up, nothing more.
// Prefabs are children of an inactive root, as assets are not in a scene.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.builders["Loading"] = Loading;
        SceneManager.builders["Main"] = MainMenu;
        SceneManager.builders["ChooseGameMode"] = ChooseGameMode;
        SceneManager.builders["ColoringBook"] = ColoringBook;
        SceneManager.builders["Draw"] = Draw;
        SceneManager.builders["ChoosePixelArt"] = ChoosePixelArt;
        SceneManager.builders["PixelArt"] = PixelArt;
        SceneManager.builders["MagicLine"] = MagicLine;
    }

    private static void Loading()
    {
        MainCamera();
        Make("AdManager").AddComponent<AdManager>();
        GameObject audio = Make("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
        Make("LoadingControl").AddComponent<LoadingControl>();
        GameObject logo = Make("logo", Canvas(), 400, 400);
        logo.AddComponent<Image>();
        GameObject sparkle = Make("sparkle", logo);
        sparkle.AddComponent<ParticleSystem>();
        sparkle.AddComponent<ParticleSystemReverseSimulationSuperSimple>();
    }

    private static void MainMenu()
    {
        MainCamera();
        GameObject canvas = Canvas();
        var main = canvas.AddComponent<MainScript>();
        main.btn_private = Button("privacy", canvas, main, "showPrivacy", 0);
        main.btn_user = Button("agreement", canvas, main, "showPrivacy", 1);
        main.btn_feed = Button("feedback", canvas, main, "showPrivacy", 2);
        var bgm = canvas.AddComponent<PlayBgm>();

        var iphonex = canvas.AddComponent<SetIphonex>();
        GameObject bg = Make("bg", canvas, Screen.width, Screen.height);
        bg.AddComponent<Image>();
        Set(iphonex, "bg", new[] { bg });
        foreach (string side in new[] { "right", "left", "rightUI", "leftUI" })
        {
            Set(iphonex, side, Make(side, canvas));
        }
        Make("title", canvas, 600, 200).AddComponent<QElastic>();

        GameObject play = Button("play", canvas);
        play.AddComponent<AlphaEventSet>();
        Click(play, play.AddComponent<BtnScaleAni>(), "BtnAni_Scale");
        Click(play, play.AddComponent<LoadScene>(), "LoadSceneByName", "ChooseGameMode");
        GameObject music = Button("music", canvas);
        Click(music, Toggle(music, "bgmKey"), "OnBtnClick");
        Click(music, bgm, "Bgm");
        GameObject sound = Button("sound", canvas);
        Click(sound, Toggle(sound, "shortClipKey"), "OnBtnClick");
        Click(sound, sound.AddComponent<SoundControl>(), "Soundkey");
    }

    private static void ChooseGameMode()
    {
        MainCamera();
        GameObject canvas = Canvas();
        var load = canvas.AddComponent<LoadScene>();
        var clip = canvas.AddComponent<PlayClip>();
        var bookType = canvas.AddComponent<ChooseBookType>();
        GameObject modes = Make("modes", canvas);
        modes.AddComponent<ChooseGameModeControl>();
        string[] books = { "frog", "cloth", "scatter", "makeup", "free" };
        for (int i = 0; i < books.Length; i++)
        {
            GameObject book = Button(books[i], modes, bookType, "SetBookType", i);
            Click(book, clip, "PlayShortClip", "clic_bling");
            Click(book, load, "LoadSceneByName", "ColoringBook");
        }
        Button("pixelArt", modes, load, "LoadSceneByName", "ChoosePixelArt");
        Button("magicLine", modes, load, "LoadSceneByName", "MagicLine");
        for (int i = 0; i < modes.transform.childCount; i++)
        {
            modes.transform.GetChild(i).localScale = Vector3.zero;
        }
        Button("back", canvas, load, "LoadSceneByName", "Main");
    }

    private static void ColoringBook()
    {
        PageScene<ChooseBookControl>("ChooseGameMode", cell =>
        {
            GameObject frame = Make("frame", cell);
            Make("picture", frame).AddComponent<Image>();
            GameObject saved = Make("saved", frame);
            saved.AddComponent<RawImage>();
            saved.SetActive(false);
        });
    }

    private static void ChoosePixelArt()
    {
        PageScene<ChoosePixelType>("ChooseGameMode", cell => { });
    }

    /// <summary>A list of pages: the page prefab (child 0: six cells, each a Button) and the content
    /// it is copied into, with T filling them and a back button.</summary>
    private static void PageScene<T>(string back, Action<GameObject> fillCell) where T : MonoBehaviour
    {
        MainCamera();
        GameObject canvas = Canvas();
        GameObject page = Make("page", Prefabs());
        GameObject cells = Make("cells", page);
        for (int i = 0; i < 6; i++)
        {
            fillCell(Button("cell" + i, cells));
        }
        GameObject content = Make("content", canvas);
        content.AddComponent<GridLayoutGroup>();
        var list = canvas.AddComponent<T>();
        Set(list, "onePage", page);
        Set(list, "content", content.transform);
        Button("back", canvas, canvas.AddComponent<LoadScene>(), "LoadSceneByName", back);
    }

    private static void Draw()
    {
        Camera camera = MainCamera();
        GameObject canvas = Canvas();
        GameObject prefabs = Prefabs();
        GameObject drawObject = Make("draw", canvas, Screen.width, Screen.height);
        var draw = drawObject.AddComponent<Draw>();
        drawObject.AddComponent<BoxCollider2D>().size = new Vector2(Screen.width, Screen.height);
        Trigger(drawObject, EventTriggerType.PointerDown, draw, "OnPointDown");
        Trigger(drawObject, EventTriggerType.PointerUp, draw, "OnPointExit");
        Trigger(drawObject, EventTriggerType.PointerUp, draw, "PauseEraserVFX");
        GameObject lastImg = Make("lastImg", drawObject, Screen.width, Screen.height);
        Set(draw, "lastImg", lastImg.AddComponent<RawImage>());
        GameObject baseImg = Make("baseImg", drawObject, Screen.width, Screen.height);
        baseImg.AddComponent<Image>();
        Set(draw, "baseImg", baseImg);

        GameObject line = Make("line", prefabs);
        line.AddComponent<LineRenderer>();
        Set(draw, "line", line);
        Set(draw, "starts", Make("stars", prefabs).AddComponent<ParticleSystem>().gameObject);
        GameObject vfx = Make("eraserVFX");
        vfx.AddComponent<ParticleSystem>();
        vfx.SetActive(false);
        draw.eraserVFX = vfx;

        GameObject content = Make("brushes", canvas);
        Set(draw, "content", content);
        var brushes = new GameObject[6];
        string[] names = { "solid", "gradient", "severalColor_brush", "solidFrame", "gradientFrame", "severalColorFrame" };
        for (int i = 0; i < brushes.Length; i++)
        {
            brushes[i] = Make(names[i], prefabs);
            if (i == 2)
            {
                Make("rainbow", brushes[i]).AddComponent<Image>();
            }
            Button("color", brushes[i]);
        }
        Set(draw, "brushsPre", brushes);
        GameObject eraser = Make("eraser", content);
        Button("color", eraser, draw, "ChangeColor");
        Set(draw, "eraser", eraser);

        Set(draw, "backOneStepBtn", Button("undo", canvas, draw, "DeleteOneStep"));
        Button("lineSize", canvas, draw, "ChangeLineSize");
        Button("restart", canvas, draw, "ShowRestartMask");
        Button("sticker", canvas, draw, "ShowStickerMask");
        Button("snapshot", canvas, draw, "ShowShotScreenMask");
        Button("back", canvas, canvas.AddComponent<BackBtnControl>(), "BackScene");

        GameObject restart = Mask("restartMask", canvas, draw, "restart_mask");
        Button("yes", restart.transform.GetChild(0).gameObject, draw, "DeleteSave");
        Button("no", restart.transform.GetChild(0).gameObject, draw, "HideRestartMask");

        GameObject stickerPanel = Mask("stickerMask", canvas, draw, "sticker_mask").transform.GetChild(0).gameObject;
        GameObject types = Make("types", stickerPanel);
        Make("stickers", stickerPanel);
        for (int i = 0; i < 5; i++)
        {
            Button("type" + i, types, draw, "ChangeStickerType", i);
        }
        Set(draw, "sticker_type_btn_mask", Make("typeMark", types.transform.GetChild(0).gameObject).transform);
        Button("close", stickerPanel, draw, "HideStickerMask");
        Set(draw, "stickerBtnPrefab", Button("stickerButton", prefabs));
        GameObject sticker = Make("sticker", prefabs);
        sticker.AddComponent<Image>();
        var stickerControl = sticker.AddComponent<StickerControl>();
        Trigger(sticker, EventTriggerType.Drag, stickerControl, "OnDrag");
        Trigger(sticker, EventTriggerType.PointerClick, stickerControl, "OnClick");
        Trigger(sticker, EventTriggerType.PointerEnter, stickerControl, "OnPointEnter");
        Set(draw, "stickerPrefab", sticker);

        GameObject shot = Mask("shotMask", canvas, draw, "shot_screen_mask");
        Set(shot.AddComponent<PrintScreen>(), "_camera", camera);
        GameObject shotPanel = shot.transform.GetChild(0).gameObject;
        Set(draw, "showImageBG", Make("showImageBG", shotPanel, 960, 540));
        GameObject showImage = Make("showImage", shotPanel, 960, 540);
        Make("image", showImage, 960, 540).AddComponent<Image>();
        Set(draw, "showImage", showImage);
        GameObject save = Button("save", shotPanel, draw, "SaveShotScreen");
        Make("saved", save).AddComponent<Image>();
        Set(draw, "saveBtn", save.transform);
        Button("close", shotPanel, draw, "HideShotScreenMask");
        Set(draw, "_camera", camera);
    }

    private static void PixelArt()
    {
        MainCamera();
        GameObject canvas = Canvas();
        GameObject board = Make("board", canvas, 1080, 1080);
        var art = board.AddComponent<PixelArt>();
        Set(art, "show", Make("show", board, 200, 200).AddComponent<RawImage>());
        GameObject grid = Make("pixels", board, 500, 500);
        grid.AddComponent<GridLayoutGroup>().cellSize = new Vector2(50, 50);
        Set(art, "pixels", grid.transform);
        GameObject pixel = Make("pixel", Prefabs(), 50, 50);
        pixel.tag = "pixel";
        pixel.AddComponent<Image>().color = Color.clear;
        pixel.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
        GameObject hint = Make("hint", pixel, 50, 50);
        hint.AddComponent<Image>();
        hint.SetActive(false);
        Set(art, "pixel", pixel);
        GameObject btnBase = Make("btnBase", canvas, 100, 100);
        btnBase.AddComponent<Image>();
        Set(art, "btnBase", btnBase.transform);
        GameObject success = Make("success", canvas);
        success.SetActive(false);
        Set(art, "success", success);
        GameObject title = Make("title", success, 600, 200);
        title.AddComponent<Image>();
        Set(art, "title", title.transform);

        GameObject palette = Make("palette", canvas);
        for (int i = 0; i < global::Draw.colors.Count; i++)
        {
            Button("color" + i, palette, art, "ChangeColor").GetComponent<Image>().color = global::Draw.colors[i];
        }
        Button("white", palette, art, "ChangeColor");
        Button("help", canvas, art, "ShowHelp");
        Button("back", canvas, canvas.AddComponent<LoadScene>(), "LoadSceneByName", "ChoosePixelArt");
    }

    private static void MagicLine()
    {
        MainCamera();
        GameObject canvas = Canvas();
        GameObject board = Make("magicLine", canvas, Screen.width, Screen.height);
        var magic = board.AddComponent<MagicLine>();
        Trigger(board, EventTriggerType.PointerDown, magic, "OnPointDown");
        Trigger(board, EventTriggerType.Drag, magic, "OnPointStay");
        Trigger(board, EventTriggerType.PointerUp, magic, "OnPointUp");
        GameObject prefabs = Prefabs();
        GameObject line = Make("line", prefabs);
        line.AddComponent<LineRenderer>();
        Set(magic, "line", line);
        GameObject spark = Make("spark", prefabs, 40, 40);
        spark.AddComponent<Image>();
        Set(magic, "linePool", Pool("sparkPool", spark));
        Set(magic, "startPool", Pool("starPool", Make("stars", prefabs).AddComponent<ParticleSystem>().gameObject));
        Set(magic, "colorStartPool", Pool("colorStarPool", Make("colorStars", prefabs).AddComponent<ParticleSystem>().gameObject));
        Button("back", canvas, canvas.AddComponent<LoadScene>(), "LoadSceneByName", "ChooseGameMode");
    }

    private static Camera MainCamera()
    {
        GameObject go = Make("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// The object named Canvas gets no Canvas component here. In Unity, UI such as Image and Button
    /// is drawn only under one.
    /// </summary>
    private static GameObject Canvas() => Make("Canvas", null, Screen.width, Screen.height);

    private static GameObject Prefabs()
    {
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        return prefabs;
    }

    private static GameObject Make(string name, GameObject parent = null, float width = 100, float height = 100)
    {
        // In Unity a GameObject made with new has a plain Transform, so the cast to RectTransform
        // just below would throw there.
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>An inactive mask with its panel at child 0, set into the named field.</summary>
    private static GameObject Mask(string name, GameObject canvas, Draw draw, string field)
    {
        GameObject mask = Make(name, canvas, Screen.width, Screen.height);
        Make("panel", mask, 960, 540);
        mask.SetActive(false);
        Set(draw, field, mask);
        return mask;
    }

    private static GameObject Pool(string name, GameObject prefab)
    {
        GameObject pool = Make(name);
        Set(pool.AddComponent<GameObjPool>(), "prefab", prefab);
        return pool;
    }

    private static KeyControl Toggle(GameObject button, string key)
    {
        var toggle = button.AddComponent<KeyControl>();
        Set(toggle, "controlKeyName", key);
        Set(toggle, "cd", 0.5f);
        return toggle;
    }

    private static GameObject Button(string name, GameObject parent, UnityEngine.Object target = null, string method = null, params object[] arguments)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        if (target != null)
        {
            Click(go, target, method, arguments);
        }
        return go;
    }

    private static void Click(GameObject button, UnityEngine.Object target, string method, params object[] arguments)
    {
        // Unity's UnityEvent has no AddPersistentListener of its own. The editor's UnityEventTools
        // adds persistent listeners from delegates, not from a method name and arguments.
        button.GetComponent<Button>().onClick.AddPersistentListener(target, method, arguments);
    }

    private static void Trigger(GameObject go, EventTriggerType type, UnityEngine.Object target, string method)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddPersistentListener(target, method);
        trigger.triggers.Add(entry);
    }

    private static void Set(object target, string field, object value)
    {
        // These fields are filled only after AddComponent, and in Unity AddComponent runs Awake at
        // once. In a Unity scene, fields are in place before the component's Awake.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
