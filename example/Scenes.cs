// The host's part that the Unity player plays: the build's scenes made as objects (scenes are not
// written as files, and art is a blank placeholder), the scene that a script asks for loaded after
// the frame, and the taps and camera events handed to the scripts.
using System;
using System.Linq;
using miderel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Builds each scene's objects into Player.objects, which every new GameObject joins by itself,
/// then steps frames and hands in taps and camera statuses; all of it is static, so one scene
/// exists at a time.
/// </summary>
public static class Scenes
{
    public static int current = -1;
    public static event Action<int> Loaded;

    // Scene 1, the menu that sets PlayerPrefs "page", is not in this code: it loads empty.
    public static void Load(int index)
    {
        // Empties the objects, coroutines and started set, so only the new scene runs and its
        // scripts get Start again.
        Player.Clear();
        // Cleared first: Frame loads whenever this is not negative, so a stale request would load
        // the scene again.
        Application.requestedLevel = -1;
        current = index;
        // Indexes other than 0, 2, 3 and 4 build nothing.
        if (index == 0)
        {
            Download();
        }
        if (index == 2)
        {
            Loading();
        }
        if (index == 3 || index == 4)
        {
            ARPage();
        }
        Loaded?.Invoke(index);
    }

    // One frame; a scene that a script asked for is loaded after it and runs its first frame.
    public static void Frame()
    {
        Player.Frame();
        // LoadLevel during a frame only sets requestedLevel; the recursive Frame then runs the new
        // scene's Start and first Update at once, so scene 2 asking for 4 ends one Frame with
        // current 4.
        if (Application.requestedLevel >= 0)
        {
            Load(Application.requestedLevel);
            Frame();
        }
    }

    /// <summary>
    /// Null when no object has the name, so Track on an unknown name throws.
    /// </summary>
    public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// In scene 0, Find&lt;Text&gt;() gives processScrollNumber, the only Text.
    /// </summary>
    public static T Find<T>() => Player.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    // Next frame's tap, on the screen where the object tagged TAG stands (nowhere when none is).
    public static void Tap(string tag, bool overUI = false)
    {
        var target = Player.objects.FirstOrDefault(o => o.tag == tag);
        // The screen point is the target's offset from the camera, since ScreenPointToRay adds x
        // and y to the camera and casts along +z; with no target, (-100, -100) misses every box,
        // which sit at x 0 to 14 and y 2 to 8.
        Input.mousePosition = target ? target.transform.position - Camera.main.transform.position : new Vector3(-100, -100, 0);
        // Player.Frame clears this at the frame's end, so a tap lasts one frame.
        Input.leftButtonDown = true;
        EventSystem.current.pointerOverUI = overUI;
    }

    // The camera reports image target NAME.
    public static void Track(string name, TrackableBehaviour.Status status) => Find(name).GetComponent<TrackableBehaviour>().SetStatus(status);

    static GameObject Add(string name, GameObject parent, bool active = true, params Type[] types)
    {
        var added = new GameObject(name, types);
        added.transform.parent = parent.transform;
        added.SetActive(active);
        return added;
    }

    static void Download()
    {
        var script = new GameObject("Download1", typeof(Download1)).GetComponent<Download1>();
        script.Canvas = new GameObject("Canvas");
        script.ARcamera = new GameObject("ARcamera");
        script.imagetarget = new GameObject("imagetarget");
        script.imagetarget1 = new GameObject("imagetarget1");
        script.imagetarget2 = new GameObject("imagetarget2");
        script.imagetarget3 = new GameObject("imagetarget3");
        script.imagetarget4 = new GameObject("imagetarget4");
        script.imagetarget5 = new GameObject("imagetarget5");
        // Canvasload, updownTips and slider start hidden; the prompt shows only when the script
        // turns them on.
        script.Canvasload = Add("Canvasload", script.Canvas, false);
        script.updownTips = Add("updownTips", script.Canvasload, false);
        script.slider = Add("slider", script.Canvasload, false, typeof(Slider));
        script.processScroll = script.slider.GetComponent<Slider>();
        script.processScrollNumber = Add("processScrollNumber", script.slider, true, typeof(Text)).GetComponent<Text>();
        script.impactclip = new AudioClip[6];
    }

    static void Loading()
    {
        // RectTransform is passed because RawImage.rectTransform casts the transform to it.
        Add("spinner", new GameObject("LoadingScreen", typeof(LoadingScreen)), true, typeof(RectTransform), typeof(RawImage));
    }

    static void ARPage()
    {
        // The MainCamera tag makes this Camera.main, at the origin.
        new GameObject("ARCamera", typeof(Camera)).tag = "MainCamera";
        new GameObject("EventSystem", typeof(EventSystem));
        var model = new GameObject("model");
        // With exactly two cards, First(c != card) pairs each with the other.
        var cards = new[] { "wuLuMuQiCard", "diTieCard" }.Select(n => new GameObject(n, typeof(TrackableBehaviour), typeof(Notfound))).ToArray();
        foreach (var card in cards)
        {
            card.GetComponent<TrackableBehaviour>().TrackableName = card.name;
            card.GetComponent<Notfound>().target = model.transform;
            card.GetComponent<Notfound>().otherTarget = cards.First(c => c != card);
        }

        var canvas = new GameObject("Canvas");
        var script = new GameObject("ClickmodechangeAnimation", typeof(ClickmodechangeAnimation)).GetComponent<ClickmodechangeAnimation>();
        script.fx_Base_Top = Add("fx_Base_Top", model);
        script.fx_Jingwei = Add("fx_Jingwei", model, false);
        script.fall = Add("fall", model, false);
        script.person = Add("person", model, false, typeof(Animator));
        script.taiZi = Add("taiZi", model, false);
        script.exitAnimator = Enumerable.Range(0, 3).Select(i => Add("exitAnimator" + i, model, true, typeof(Animator)).GetComponent<Animator>()).ToArray();
        script.diLiGaiKuang = Add("diLiGaiKuang", model, true, typeof(AudioSource)).GetComponent<AudioSource>();
        script.clips = new[] { new AudioClip { name = "clips0" }, new AudioClip { name = "clips1" } };
        script.AIM = Add("AIM", canvas, false);
        script.backButton = Add("backButton", canvas, false);
        script.closeButton = Add("closeButton", canvas);
        script.foodCanvas = Add("foodCanvas", canvas, false);
        script.playerName = Add("playerName", script.foodCanvas, true, typeof(Text)).GetComponent<Text>();
        script.shuoMing = Add("shuoMing", script.foodCanvas, true, typeof(Text)).GetComponent<Text>();
        script.imagePic = Add("imagePic", script.foodCanvas, true, typeof(Image)).GetComponent<Image>();
        script.pic = Enumerable.Range(0, 16).Select(i => new Sprite { name = "pic" + i }).ToArray();
        script.AudioClip = Add("AudioClip", script.foodCanvas, true, typeof(AudioSource)).GetComponent<AudioSource>();
        // Row 3's food objects are only tagged; row 4's girl also gets an Animator and
        // ClickmodechangeAnimation1.
        script.hideGame = Tapped(model, 1, "button1", "button2", "button3", "button4");
        script.hidePai = Tapped(model, 2, "A2", "A3", "A4", "A5", "A6", "A8", "A9", "A10");
        Tapped(model, 3, "001", "002", "003", "004", "005", "006", "007", "008");
        Tapped(model, 4, "girl")[0].AddComponent<Animator>().gameObject.AddComponent<ClickmodechangeAnimation1>();
    }

    // Tagged objects with box colliders, a row of them on the model in front of the camera.
    static GameObject[] Tapped(GameObject model, int row, params string[] tags) => tags.Select((tag, i) =>
    {
        // Example: A5 is index 3 of row 2, so localPosition (6, 4, 5); with the model unparented
        // at the origin, Tap aims at (6, 4) and the ray meets that unit box at distance 4.5.
        var tapped = Add(tag, model, true, typeof(BoxCollider));
        tapped.tag = tag;
        tapped.transform.localPosition = new Vector3(2 * i, 2 * row, 5);
        return tapped;
    }).ToArray();
}
