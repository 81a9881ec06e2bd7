/*
 * Spins a child RawImage at 90 degrees per second and, on the first Update, reads the "page"
 * preference to pick a scene: 1 loads build index 3, 2 loads index 4, and any other value loads
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{

    private RawImage mUISpinner;
    private bool mChangeLevel = true;
    private void Start()
    {
        mUISpinner = GetComponentInChildren<RawImage>();
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        mChangeLevel = true;
    }

    private void Update()
    {
        if (mUISpinner)
        {
            mUISpinner.rectTransform.Rotate(Vector3.forward, 90 * Time.deltaTime);
        }
        if (mChangeLevel)
        {
            if (PlayerPrefs.GetInt("page") == 1)
            {
                LoadNextSceneAsync(1);
            }
            if (PlayerPrefs.GetInt("page") == 2)
            {
                LoadNextSceneAsync(2);
            }
            // Cleared after the first frame so the load is requested only once, even when no page
            // matched.
            mChangeLevel = false;
        }
    }

    private void LoadNextSceneAsync(int page)
    {
        print(page+"RRRRRRRRRRRRRRRRRRRRRR");
        SceneManager.LoadSceneAsync(page+2);

    }

}
