using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using miderel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts run in the example's scenes on the player's frame loop, each test with a persistentDataPath of its own.
public abstract class SceneTest
{
    protected static readonly string Served = Path.Combine(AppContext.BaseDirectory, "www");
    protected static readonly string Bundle = Path.Combine(Served, "wulumuqi", "wulumuqiAndroid.assetbundle");

    protected SceneTest()
    {
        // A new temporary folder per test, so a bundle saved or copied by one test cannot make
        // another skip the download prompt.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Cleared so log assertions see only this test's lines.
        Player.log.Clear();
    }

    protected static string Downloaded => Path.Combine(Application.persistentDataPath, "wulumuqiAndroid.assetbundle");
}

public class DownloadTests : SceneTest
{
    // The resource server's stand-in on this machine, reached as through http_proxy.
    static TcpListener Serve(string folder)
    {
        // Port 0 lets the system pick a free port; with DefaultProxy set, the WWW stub's
        // HttpClient sends the absolute URL to this server, which serves it by path from folder.
        var server = ResourceServer.Start(folder, 0);
        HttpClient.DefaultProxy = new WebProxy("http://" + server.LocalEndpoint);
        return server;
    }

    [Fact]
    public void YesDownloadsTheBundleAndAsksForScene1()
    {
        using var server = Serve(Served);
        Scenes.Load(0);
        Scenes.Frame();
        var tips = Scenes.Find("updownTips");
        var bar = Scenes.Find<Slider>();
        var number = Scenes.Find<Text>();
        Assert.True(tips.activeSelf);

        Scenes.Find<Download1>().updownYes();
        // One frame is enough because the stub's WWW fetches inside its constructor; Frame then
        // loads the requested scene 1, and tips, bar and number were captured before that load
        // emptied the scene.
        Scenes.Frame();
        Assert.Equal(File.ReadAllBytes(Bundle), File.ReadAllBytes(Downloaded));
        Assert.Equal(1, Scenes.current);
        Assert.False(tips.activeSelf);
        Assert.Equal(1f, bar.value);
        Assert.Equal("100%", number.text);
    }

    [Fact]
    public void BundleAlreadyThereAsksForScene1()
    {
        // Copied before the load so the first frame already finds the bundle.
        File.Copy(Bundle, Downloaded);
        Scenes.Load(0);
        Scenes.Frame();
        Assert.Equal(1, Scenes.current);
    }

    [Fact]
    public void WithoutNetworkYesDoesNothingAndNoHidesThePrompt()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Scenes.Load(0);
        Scenes.Frame();
        Scenes.Find<Download1>().updownYes();
        Scenes.Frame();
        Assert.True(Scenes.Find("updownTips").activeSelf);
        Assert.Equal(0f, Scenes.Find<Slider>().value);

        // Called without a frame: the prompt is expected to hide at once.
        Scenes.Find<Download1>().updownNo();
        Assert.False(Scenes.Find("updownTips").activeSelf);
        Assert.False(Scenes.Find("slider").activeSelf);
        Assert.False(File.Exists(Downloaded));
    }

    [Fact]
    public void FailedFetchWritesNothingStopsTheBarAndAsksAgain()
    {
        // An empty folder makes every request a 404; the server stops before the assertions.
        using (Serve(Directory.CreateTempSubdirectory().FullName))
        {
            Scenes.Load(0);
            Scenes.Frame();
            Scenes.Find<Download1>().updownYes();
            for (int i = 0; i < 40; i++)
            {
                Scenes.Frame();
            }
        }
        Assert.False(File.Exists(Downloaded));
        Assert.Equal(0, Scenes.current);
        // Read after all 40 frames, so the bar must rest at 0.8 rather than keep rising.
        Assert.Equal(0.8f, Scenes.Find<Slider>().value);
        Assert.Equal("80%", Scenes.Find<Text>().text);
        Assert.True(Scenes.Find("updownTips").activeSelf);

        // A new server on a new port replaces the proxy; yes on the same scene must retry.
        using var server = Serve(Served);
        Scenes.Find<Download1>().updownYes();
        Scenes.Frame();
        Assert.Equal(File.ReadAllBytes(Bundle), File.ReadAllBytes(Downloaded));
        Assert.Equal(1, Scenes.current);
    }
}

public class LoadingAndTrackingTests : SceneTest
{
    [Fact]
    public void LoadingScreenTurnsTheSpinnerAndOpensTheChosenPage()
    {
        Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Normal;
        // With page 7 the scene stays 2 through all ten frames, so the spinner can be measured.
        PlayerPrefs.SetInt("page", 7);
        Scenes.Load(2);
        for (int i = 0; i < 10; i++)
        {
            Scenes.Frame();
        }
        Assert.Equal(2, Scenes.current);
        // The spinner's parent is unrotated, so its world z equals its local z.
        Assert.Equal(30f, Scenes.Find("spinner").transform.rotation.eulerAngles.z, 3);
        Assert.Equal(UnityEngine.ThreadPriority.Low, Application.backgroundLoadingPriority);

        PlayerPrefs.SetInt("page", 2);
        Scenes.Load(2);
        Scenes.Frame();
        Assert.Equal(4, Scenes.current);
    }

    [Fact]
    public void FoundCardHoldsTheModelAndLosingItPutsTheModelBeforeTheCamera()
    {
        Scenes.Load(3);
        // A frame first, so each script's Start has run before the camera reports.
        Scenes.Frame();
        var model = Scenes.Find("model").transform;
        // SetStatus calls the handlers at once, so no frame is needed before asserting.
        Scenes.Track("wuLuMuQiCard", TrackableBehaviour.Status.TRACKED);
        Assert.Same(Scenes.Find("wuLuMuQiCard").transform, model.parent);
        Assert.Equal(Vector3.zero, model.position);
        Assert.Equal(new Vector3(0, 180, 0), model.rotation.eulerAngles);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), model.localScale);

        Scenes.Track("wuLuMuQiCard", TrackableBehaviour.Status.NO_POSE);
        // The model is now a child of the AR camera, at a fixed offset in front of it.
        Assert.Same(Camera.main.transform, model.parent);
        Assert.Equal(new Vector3(0.02f, -3.37f, 10.44f), model.localPosition);
        Assert.Equal(new Vector3(23.795f, 182.989f, 1.255f), model.localRotation.eulerAngles);
        Assert.Equal(new Vector3(4.2f, 4.2f, 4.2f), model.localScale);
    }

    [Fact]
    public void LossBeforeAnyFindLeavesTheModelAndTheOtherCardScalesIt()
    {
        Scenes.Load(4);
        Scenes.Frame();
        var model = Scenes.Find("model").transform;
        // A loss before any card was found leaves the model unparented and unscaled.
        Scenes.Track("diTieCard", TrackableBehaviour.Status.NO_POSE);
        Assert.Null(model.parent);
        Assert.Equal(new Vector3(1, 1, 1), model.localScale);

        Scenes.Track("diTieCard", TrackableBehaviour.Status.DETECTED);
        Assert.Same(Scenes.Find("diTieCard").transform, model.parent);
        Assert.Equal(new Vector3(1.54f, 1.54f, 1.54f), model.localScale);
    }
}

public class TapTests : SceneTest
{
    /// <summary>
    /// A fresh scene 3 for each tap that changes buttons, since a game tap turns off the hideGame
    /// colliders.
    /// </summary>
    static ClickmodechangeAnimation Page()
    {
        Scenes.Load(3);
        Scenes.Frame();
        return Scenes.Find<ClickmodechangeAnimation>();
    }

    // A tap, and a frame more for what it loads.
    static void Tap(string tag, bool overUI = false)
    {
        Scenes.Tap(tag, overUI);
        Scenes.Frame();
        Scenes.Frame();
    }

    [Fact]
    public void ButtonTapLeavesTheMenuAndStartsItsGame()
    {
        var page = Page();
        Tap("button3");
        Assert.All(page.exitAnimator, a => Assert.Equal(new[] { "exit" }, a.triggers));
        Assert.True(page.backButton.activeSelf);
        Assert.False(page.closeButton.activeSelf);
        Assert.All(page.hideGame, b => Assert.False(b.GetComponent<BoxCollider>().enabled));
        Assert.True(page.person.activeSelf);
        Assert.Equal(new[] { "StartAnimator" }, page.person.GetComponent<Animator>().triggers);
        Assert.Same(page.clips[1], page.diLiGaiKuang.clip);
        Assert.True(page.diLiGaiKuang.isPlaying);

        page = Page();
        Tap("button1");
        Assert.True(page.fall.activeSelf);
        page = Page();
        Tap("button2");
        Assert.True(page.fx_Jingwei.activeSelf);
        Assert.Same(page.clips[0], page.diLiGaiKuang.clip);
        page = Page();
        Tap("button4");
        Assert.True(page.AIM.activeSelf);
        Assert.True(page.taiZi.activeSelf);
    }

    [Fact]
    public void FoodTapShowsItsNameDescriptionPictureAndClip()
    {
        // The bundle's presence decides whether a clip is found; the stub names each clip after
        // its archive entry.
        File.Copy(Bundle, Downloaded);
        var page = Page();
        Tap("002");
        Assert.Equal("大盘鸡", page.playerName.text);
        Assert.Equal("大盘鸡：鸡块、土豆与辣椒炖成，配宽面。", page.shuoMing.text);
        Assert.True(page.foodCanvas.activeSelf);
        Assert.Same(page.pic[0], page.imagePic.overrideSprite);
        Assert.Equal("10DPJ1", page.AudioClip.clip.name);
    }

    [Fact]
    public void SpotTapShowsTheSpotAndTurnsTheSignsOff()
    {
        File.Copy(Bundle, Downloaded);
        var page = Page();
        Tap("A5");
        Assert.Equal("红山公园", page.playerName.text);
        Assert.Equal("红山公园：乌鲁木齐市中心的公园，红山塔是城市的标志。", page.shuoMing.text);
        Assert.Same(page.pic[11], page.imagePic.overrideSprite);
        Assert.Equal("4HSGY", page.AudioClip.clip.name);
        Assert.All(page.hidePai, p => Assert.False(p.GetComponent<BoxCollider>().enabled));

        page = Page();
        Tap("A4");
        Assert.Same(page.clips[0], page.AudioClip.clip);
    }

    [Fact]
    public void SpotTapWithoutTheBundleLeavesTheClipAndTheLoopGoesOn()
    {
        var page = Page();
        // Without the bundle, a NullReferenceException from the script is logged by Player, and
        // the next tap on this same page still works.
        Tap("A2");
        Assert.Equal("天山大峡谷", page.playerName.text);
        Assert.Null(page.AudioClip.clip);
        Assert.Contains(Player.log, line => line.StartsWith("NullReferenceException"));

        Tap("button1");
        Assert.True(page.fall.activeSelf);
    }

    [Fact]
    public void GirlTapSetsItsClickTrigger()
    {
        Page();
        Tap("girl");
        Assert.Equal(new[] { "click" }, Scenes.Find("girl").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void TapOnTheUIOrOnNothingChangesNothing()
    {
        var page = Page();
        // Three taps that must do nothing: one over the UI, one at no object, and one made while a
        // UI object is selected.
        Tap("button2", true);
        Tap("nothing");
        EventSystem.current.currentSelectedGameObject = page.backButton;
        Tap("girl");
        Assert.False(page.fx_Jingwei.activeSelf);
        Assert.False(page.backButton.activeSelf);
        // hideGame[1] is button2, which the first of these taps was aimed at.
        Assert.True(page.hideGame[1].GetComponent<BoxCollider>().enabled);
        Assert.Empty(Scenes.Find("girl").GetComponent<Animator>().triggers);
    }
}
