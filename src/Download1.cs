/*
 * Checks at startup whether the asset bundle already sits in the app's persistent data folder. If
 * it does, the app goes straight to scene index 1; if not, it shows the loading canvas with a
 * download prompt. Accepting the prompt starts a coroutine that fetches the bundle, writes its
 * bytes to that folder and then loads scene 1. During the fetch, Update advances the progress bar
 * on its own: canProcess switches the animation on, and uploadPoint lets it climb past 0.8 only
 * after the response has arrived. A failed download brings the prompt back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class Download1 : MonoBehaviour
{
    //进度条对象
    public Slider processScroll;
    public Text processScrollNumber;
    /// <summary>
    /// Set to 10 once the response arrives, whether or not it failed, and reset to 0 on error;
    /// Update compares it with 10.
    /// </summary>
    int uploadPoint = 0;//加载完成时是1，只对第一次加载资源包有效
    public GameObject Canvasload;//加载界面
    public GameObject imagetarget;
    public GameObject imagetarget1;
    public GameObject imagetarget2;
    public GameObject imagetarget3;
    public GameObject imagetarget4;
    public GameObject imagetarget5;
    public GameObject ARcamera;
    public GameObject updownTips;
    public GameObject slider;
    /// <summary>
    /// Stays 0 until updownYes sets it to 10, which is the only value that makes Update animate the
    /// bar.
    /// </summary>
    int canProcess = 0;
    float num;
    public GameObject Canvas;
    public AudioClip[] impactclip;

    void CreateOrOPenFile(string path, string name, string info)
    {
        // CreateText creates the file or truncates an existing one, so info replaces any earlier
        // content, followed by a line break.
        FileInfo t = new FileInfo(path + "//" + name); StreamWriter sw = t.CreateText();
        sw.WriteLine(info); sw.Close(); sw.Dispose();
    }

    void Start()
    {
        // Only the file's existence decides whether the download is skipped; its size and content
        // are not checked.
        bool isExistFile = File.Exists(Application.persistentDataPath + "/wulumuqiAndroid.assetbundle");
        print(Application.persistentDataPath);
        if (isExistFile)
        {
            Application.LoadLevel(1);
        }
        else {
            Canvasload.SetActive(true);
            slider.SetActive(true);
            updownTips.SetActive(true);
        }
        
    }
    public void updownYes() {
        // With no reachable network nothing happens and the prompt stays visible, so the user can
        // press again later.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            canProcess = 10;
            updownTips.SetActive(false);
            StartCoroutine(CreateFile(Application.persistentDataPath, "wulumuqiAndroid.assetbundle", @"http://arfile.service.example/wulumuqi/wulumuqiAndroid.assetbundle"));
        }
    }
    public void updownNo() {
        updownTips.SetActive(false);
        slider.SetActive(false);
    }
    IEnumerator CreateFile(string path, string name, string InUrl)//下载资源包
    {
        WWW download = new WWW(InUrl);
        processScroll.value = 0;
        // The coroutine waits here until the request finishes, whether it succeeded or failed.
        yield return download;
        // The bar jumps to 0.8 on any outcome, and the flag lets Update creep on from 0.8 towards
        // 0.99.
        processScroll.value = 0.8f;
        uploadPoint = 10;
        if (string.IsNullOrEmpty(download.error))
        {
            FileStream file = new FileStream(Application.persistentDataPath + "/wulumuqiAndroid.assetbundle", FileMode.OpenOrCreate);
            FileInfo t = new FileInfo(path + "//" + name);
            if (!t.Exists)
            {
                file = t.Create();
            }
            // The whole response body is written in a single call.
            file.Write(download.bytes, 0, download.bytes.Length);
            file.Close();
            file.Dispose();
            processScroll.value = 1;
            processScrollNumber.text = "100%";
            Application.LoadLevel(1);
        }
        else
        {
            // Clearing the flag stops Update above 0.8, so the bar rests at 0.8 while the prompt
            // is offered again.
            uploadPoint = 0;
            updownTips.SetActive(true);
        }
    }
    /// <summary>
    /// Loads six named audio clips from a second bundle into impactclip slots 0 to 5, so impactclip
    /// needs at least six elements, then hides the loading canvas.
    /// </summary>
    IEnumerator LoadGameObjectPackedTogether()
    {
        var sPath = Application.persistentDataPath + "/TogetherMedia.assetbundle";
        sPath = "file://" + sPath;
        var bundle = new WWW(sPath);
        yield return bundle;

        impactclip[0] = bundle.assetBundle.LoadAsset("guqiangcheng") as AudioClip;
        impactclip[1] = bundle.assetBundle.LoadAsset("songPingGou") as AudioClip;
        impactclip[2] = bundle.assetBundle.LoadAsset("muTuoZhai") as AudioClip;
        impactclip[3] = bundle.assetBundle.LoadAsset("pingTouQiangZhai") as AudioClip;
        impactclip[4] = bundle.assetBundle.LoadAsset("jiuDingShan") as AudioClip;
        impactclip[5] = bundle.assetBundle.LoadAsset("baiShiQiangZhai") as AudioClip;
        Canvasload.SetActive(false);
    }
    void DeleteFile(string path, string name)//删除指定文件
    {
        File.Delete(path + "//" + name);
    }
    void Update()
    {
        if (canProcess == 10)
        {
            // At 0.0005 per frame, going from 0 to 0.8 takes 1600 frames, about 27 seconds at 60
            // fps.
            if (processScroll.value < 0.8)
            {
                processScroll.value = processScroll.value + 0.0005f;
            }
            // After the response has arrived, adding 0.0004 per frame covers 0.8 to 0.99 in about
            // 475 frames.
            if (processScroll.value < 0.99 && processScroll.value >= 0.8 && uploadPoint == 10)
            {
                processScroll.value = processScroll.value + 0.0004f;
            }
            // For example, 0.8004 becomes 80.04, rounds to 80, and shows as "80%".
            num = Mathf.Round(processScroll.value * 100);
            processScrollNumber.text = num.ToString() + '%';
        }
    }
}
