/*
 * Handles taps in the AR scene by raycasting from the main camera and acting on the tag of the
 * collider hit, unless the pointer is over a UI element. The "button" tags play the exit
 * animations, show one effect or model, swap the back and close buttons, and turn off the
 * colliders of the four game objects. The numbered and "A" tags fill an info panel with a title,
 * text decoded from a JSON resource and a picture, and most of them start a coroutine that loads a
 * named audio clip from the downloaded bundle. ClickmodechangeAnimation1 fires an animator trigger
 * when an object tagged "girl" is tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System;
using System.Collections;
namespace miderel
{
    public class ClickmodechangeAnimation : MonoBehaviour
    {

        //定义对象

        private Animator anim;
        public GameObject fx_Base_Top;
        public GameObject fx_Jingwei;
        public GameObject fall;
        public GameObject person;
        /// <summary>
        /// Needs at least three entries, and each Animator needs an "exit" trigger.
        /// </summary>
        public Animator[] exitAnimator;
        public GameObject backButton; //拿到返回按钮的游戏物体
        public GameObject closeButton; //拿到关闭按钮的游戏物体
        public GameObject taiZi; // 拿到台子的模型
        /// <summary>
        /// Filled in Start and parsed again on every ReadJsonFromTXT call, so it must be loaded
        /// before any tap is handled.
        /// </summary>
        private TextAsset txt;//储存景区介绍文字

        public Text shuoMing;
        public GameObject foodCanvas;
        public Image imagePic;
        /// <summary>
        /// Direct indices go up to 15, so this array needs at least 16 sprites.
        /// </summary>
        public Sprite[] pic;
        public GameObject AIM; //射击游戏的canvas
        /// <summary>
        /// Needs four entries, each with a BoxCollider; the button blocks disable all four.
        /// </summary>
        public GameObject[] hideGame;
        /// <summary>
        /// Needs eight entries with BoxColliders; each "A" tag disables all of them before filling
        /// the panel.
        /// </summary>
        public GameObject[] hidePai;
        public AudioSource diLiGaiKuang;
        /// <summary>
        /// Only slots 0 and 1 are used; LoadGameObjectPacked overwrites both when asked for
        /// "wulumuqiDiLiGaiKuang".
        /// </summary>
        public AudioClip[] clips;
        public Text playerName;
        /// <summary>
        /// An AudioSource despite its name; it receives clips from the bundle and from clips, but
        /// nothing here calls Play on it.
        /// </summary>
        public AudioSource AudioClip;

        void Start()
        {
            print(Application.persistentDataPath);
            // A TextAsset named "jingquJieShao" must exist under a Resources folder; otherwise txt
            // is null and ReadJsonFromTXT fails on its first use.
            txt = Resources.Load("jingquJieShao", typeof(TextAsset)) as TextAsset;
            anim = GetComponent<Animator>();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                print(0);
                RaycastHit hit;
                // This first cast only feeds the debug line; when it misses, hit keeps its
                // default, so the line ends at the world origin.
                Physics.Raycast(ray, out hit);
                Debug.DrawLine(ray.origin, hit.point, Color.green, 2);
                // Taps over UI elements are ignored, so a press on a canvas button does not also
                // select a scene object.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    print(0.5);
                    // The cast is repeated, and the tag checks below run only when it hits
                    // something.
                    if (Physics.Raycast(ray, out hit))
                    {
                        Debug.DrawLine(ray.origin, hit.point, Color.red);
                        print(1);
                        // The tag tests are separate ifs rather than else-ifs, but a collider has
                        // one tag, so at most one block runs per tap.
                        if (hit.collider.gameObject.tag == "button2")
                        {
                            print("游戏开始！");
                            // Only button2 and button3 play audio, and they use clips[0] and
                            // clips[1] respectively.
                            diLiGaiKuang.clip = clips[0];
                            diLiGaiKuang.Play();
                            exitAnimator[0].SetTrigger("exit");
                            exitAnimator[1].SetTrigger("exit");
                            exitAnimator[2].SetTrigger("exit");
                            fx_Jingwei.SetActive(true);//设定第0层级的粒子为显示状态           
                            backButton.SetActive(true);//返回按钮设置显示状态
                            closeButton.SetActive(false);//隐藏关闭按钮
                            // With these colliders disabled, the game buttons stop responding to
                            // taps; the back button is shown in their place.
                            hideGame[0].GetComponent<BoxCollider>().enabled = false;
                            hideGame[1].GetComponent<BoxCollider>().enabled = false;
                            hideGame[2].GetComponent<BoxCollider>().enabled = false;
                            hideGame[3].GetComponent<BoxCollider>().enabled = false;

                        }
                        if (hit.collider.gameObject.tag == "button1")
                        {
                            print("游戏开始1！");
                            exitAnimator[0].SetTrigger("exit");
                            exitAnimator[1].SetTrigger("exit");
                            exitAnimator[2].SetTrigger("exit");
                            // button1 shows the fall object and plays no sound.
                            fall.SetActive(true);//设定第0层级的粒子为显示状态
                            print("333333331！");
                            backButton.SetActive(true);//返回按钮设置显示状态
                            closeButton.SetActive(false);//隐藏关闭按钮
                            hideGame[0].GetComponent<BoxCollider>().enabled = false;
                            hideGame[1].GetComponent<BoxCollider>().enabled = false;
                            hideGame[2].GetComponent<BoxCollider>().enabled = false;
                            hideGame[3].GetComponent<BoxCollider>().enabled = false;
                        }
                        if (hit.collider.gameObject.tag == "button3")
                        {
                            print("游戏开始1！");
                            diLiGaiKuang.clip = clips[1];
                            diLiGaiKuang.Play();
                            exitAnimator[0].SetTrigger("exit");
                            exitAnimator[1].SetTrigger("exit");
                            exitAnimator[2].SetTrigger("exit");
                            person.SetActive(true);
                            // person needs its own Animator with a "StartAnimator" trigger; the
                            // trigger is set right after activation.
                            person.GetComponent<Animator>().SetTrigger("StartAnimator");
                            backButton.SetActive(true);//返回按钮设置显示状态
                            closeButton.SetActive(false);//隐藏关闭按钮
                            hideGame[0].GetComponent<BoxCollider>().enabled = false;
                            hideGame[1].GetComponent<BoxCollider>().enabled = false;
                            hideGame[2].GetComponent<BoxCollider>().enabled = false;
                            hideGame[3].GetComponent<BoxCollider>().enabled = false;
                        }
                        /*
                        *****射击游戏
                        */
                        if (hit.collider.gameObject.tag == "button4")
                        {
                            print("游戏开始1！");
                            // button4 opens the aiming canvas and the stand model.
                            AIM.SetActive(true);
                            exitAnimator[0].SetTrigger("exit");
                            exitAnimator[1].SetTrigger("exit");
                            exitAnimator[2].SetTrigger("exit");
                            taiZi.SetActive(true);
                            backButton.SetActive(true);//返回按钮设置显示状态
                            closeButton.SetActive(false);//隐藏关闭按钮
                            hideGame[0].GetComponent<BoxCollider>().enabled = false;
                            hideGame[1].GetComponent<BoxCollider>().enabled = false;
                            hideGame[2].GetComponent<BoxCollider>().enabled = false;
                            hideGame[3].GetComponent<BoxCollider>().enabled = false;
                        }
                        //美食

                        if (hit.collider.gameObject.tag == "001")
                        {
                            playerName.text = "手抓饭";
                            // The number is both the JSON key and a picture index: "09" reads key
                            // "09" and first sets pic[8].
                            ReadJsonFromTXT("09");
                            foodCanvas.SetActive(true);
                            // This line runs after ReadJsonFromTXT, so pic[3] replaces the pic[8]
                            // set there, and it is the sprite that shows.
                            imagePic.overrideSprite = pic[3];
                            // The clip name must match an asset in the downloaded bundle; an
                            // unknown name leaves the AudioSource with a null clip.
                            StartCoroutine(LoadGameObjectPacked("9SZF1"));
                        }
                        if (hit.collider.gameObject.tag == "002")
                        {
                            playerName.text = "大盘鸡";
                            ReadJsonFromTXT("10");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[0];
                            StartCoroutine(LoadGameObjectPacked("10DPJ1"));
                        }
                        if (hit.collider.gameObject.tag == "003")
                        {
                            playerName.text = "烤包子";
                            ReadJsonFromTXT("11");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[1];
                            StartCoroutine(LoadGameObjectPacked("11KBZ1"));
                        }
                        if (hit.collider.gameObject.tag == "004")
                        {
                            playerName.text = "米肠子与面肺子";
                            ReadJsonFromTXT("12");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[4];
                            StartCoroutine(LoadGameObjectPacked("12MCZ1"));
                        }
                        if (hit.collider.gameObject.tag == "005")
                        {
                            playerName.text = "烤肉";
                            ReadJsonFromTXT("13");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[2];
                            StartCoroutine(LoadGameObjectPacked("13KR1"));
                        }
                        if (hit.collider.gameObject.tag == "006")
                        {
                            playerName.text = "馕";
                            ReadJsonFromTXT("14");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[5];
                            StartCoroutine(LoadGameObjectPacked("14L1"));
                        }
                        if (hit.collider.gameObject.tag == "007")
                        {
                            playerName.text = "酸奶子";
                            ReadJsonFromTXT("15");

                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[6];
                            StartCoroutine(LoadGameObjectPacked("15SNZ1"));
                        }
                        if (hit.collider.gameObject.tag == "008")
                        {
                            playerName.text = "特色水果";
                            ReadJsonFromTXT("16");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[7];
                            StartCoroutine(LoadGameObjectPacked("16SG1"));
                        }
                        //点击第一个图
                        if (hit.collider.gameObject.tag == "A2")
                        {
                            //禁用其它点击响应
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            // Disabling all eight sign colliders stops a second sign from being
                            // opened while the panel is up.
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "天山大峡谷";
                            // "01" first sets pic[0], which the next assignment replaces with
                            // pic[8].
                            ReadJsonFromTXT("01");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[8];//显示第一个图
                            StartCoroutine(LoadGameObjectPacked("1TSDXG"));
                        }
                        if (hit.collider.gameObject.tag == "A3")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "丝绸之路国际度假区";
                            ReadJsonFromTXT("02");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[9];//显示第二个图
                            StartCoroutine(LoadGameObjectPacked("2SCZL"));
                        }
                        if (hit.collider.gameObject.tag == "A4")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "攀枝花市第五人民医院";
                            ReadJsonFromTXT("03");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[10];
                            print("111111111111111111111111");
                            // No bundle load here: clips[0] is assigned directly and is not
                            // played.
                            AudioClip.clip = clips[0];
                        }
                        if (hit.collider.gameObject.tag == "A5")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "红山公园";
                            ReadJsonFromTXT("04");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[11];
                            StartCoroutine(LoadGameObjectPacked("4HSGY"));
                        }
                        if (hit.collider.gameObject.tag == "A6")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "普达阳光国际康养度假区";
                            ReadJsonFromTXT("05");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[12];
                            print("22222222222222222222222");
                            // Like A4, this assigns clips[1] directly instead of loading from the
                            // bundle.
                            AudioClip.clip = clips[1];
                        }

                        if (hit.collider.gameObject.tag == "A8")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "红光山旅游景区";
                            ReadJsonFromTXT("06");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[13];
                            StartCoroutine(LoadGameObjectPacked("6HGSLYJQ"));
                        }
                        if (hit.collider.gameObject.tag == "A9")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "天山野生动物园";
                            ReadJsonFromTXT("07");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[14];
                            StartCoroutine(LoadGameObjectPacked("7TSYS"));
                        }
                        if (hit.collider.gameObject.tag == "A10")
                        {
                            hidePai[0].GetComponent<BoxCollider>().enabled = false;
                            hidePai[1].GetComponent<BoxCollider>().enabled = false;
                            hidePai[2].GetComponent<BoxCollider>().enabled = false;
                            hidePai[3].GetComponent<BoxCollider>().enabled = false;
                            hidePai[4].GetComponent<BoxCollider>().enabled = false;
                            hidePai[5].GetComponent<BoxCollider>().enabled = false;
                            hidePai[6].GetComponent<BoxCollider>().enabled = false;
                            hidePai[7].GetComponent<BoxCollider>().enabled = false;
                            playerName.text = "苜蓿台生态公园";
                            ReadJsonFromTXT("08");
                            foodCanvas.SetActive(true);
                            imagePic.overrideSprite = pic[15];
                            StartCoroutine(LoadGameObjectPacked("8MST"));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts Base64 to bytes and reads them as UTF-8; for example, "aGk=" becomes bytes 0x68
        /// 0x69, which gives "hi". Input that is not valid Base64 throws FormatException.
        /// </summary>
        public static string Base64Decode(string message) //对数据进行解码
        {
            byte[] tmpBytes = Convert.FromBase64String(message);
            return System.Text.Encoding.GetEncoding("utf-8").GetString(tmpBytes);
        }

        public void ReadJsonFromTXT(string Number)
        {
            // The JSON is parsed again on every call; each value is expected to be a Base64
            // string.
            JsonData data = JsonMapper.ToObject(txt.text);
            shuoMing.text = Base64Decode(data[Number].ToString());
            // Convert.ToInt32 drops leading zeros, so "09" gives 9 and selects pic[8]; "16"
            // selects pic[15].
            imagePic.overrideSprite = pic[System.Convert.ToInt32(Number) - 1];
        }
        IEnumerator LoadGameObjectPacked(string name)
        {
            var sPath = Application.persistentDataPath + "/wulumuqiAndroid.assetbundle";
            sPath = "file://" + sPath;
            var bundle = new WWW(sPath);
            yield return bundle;
            // LoadAsset returns null for an unknown name, and the "as" cast also gives null for a
            // non-audio asset; either way the source ends up with no clip.
            AudioClip.clip = bundle.assetBundle.LoadAsset(name) as AudioClip;
            if (name == "wulumuqiDiLiGaiKuang")
            {
                clips[0] = bundle.assetBundle.LoadAsset("wulumuqiDiLiGaiKuang") as AudioClip;
                clips[1] = bundle.assetBundle.LoadAsset("wudao") as AudioClip;
            }
            bundle.assetBundle.Unload(false);
            bundle.Dispose();
        }
    }
    public class ClickmodechangeAnimation1 : MonoBehaviour
    {

        //定义对象

        private Animator anim;
        void Start()
        {
            anim = GetComponent<Animator>();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // This check differs from the one above: taps are processed whenever no UI element
                // is currently selected, even if the pointer is over the UI.
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.gameObject.tag == "girl")
                        {
                            print("游戏开始！++");
                            // The Animator on this same object needs a "click" trigger.
                            anim.SetTrigger("click");
                        }
                    }
                }
            }
        }
    }
}
