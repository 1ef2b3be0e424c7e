/*
 * Runs the menu, the pre-fight countdown, sound, ads and the end screens, and is reached by both
 * fighters through the static camera field. Pressing start hides the menu and starts the
 * countdown. When the countdown ends, the on-screen controller is shown and ready() unfreezes both
 * fighters. When a fighter dies, ShowGameOver or ShowVictory may show a rewarded video ad first.
 * In every case the result panel then appears through winlose. Facebook is initialized or
 * activated on Awake, and ads and the SDK object are set up once per process.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class cameraIntro : MonoBehaviour
{
    public static cameraIntro camera = null;
    public GameObject controller;
    public Text txtFight;
    public GameObject menu;
    public GameObject gameOver;
    public GameObject Victory;

    public Button btnSound;
    public Button btnStart;

    public Sprite SoundOn;
    public Sprite SoundOff;

    public string url;

    public GameObject more;

    public AudioClip Kich;
    public AudioClip Hit;
    public AudioClip Gagay;

    static SDK.Api.SDKControl sdkControl;
    /// <summary>
    /// Static fields survive ReplayGame's scene reload, so countPlay stays at 1 after the first
    /// load and setup in Start is skipped later.
    /// </summary>
    static int countPlay;

    bool win;

    void Start()
    {
        if (countPlay == 0)
        {
            sdkControl = new SDK.Api.SDKControl();
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            }
            sdkControl.startSDK("gamecock");
            countPlay++;
        }       
        
    }

    void Awake()
    {
        if (camera == null)
        {
            camera = this;
        }
        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Facebook.Unity.FB.Init(delegate ()
            {
                Facebook.Unity.FB.ActivateApp();
            });
        }
    }

    IEnumerator countTimeFight()
    {
        GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(3.5f);
        // i counts 4, 3, 2, 1 and shows "3", "2", "1", then "FIGHT", each scaled from 1 to 0 over
        // 1 s and spaced 1.2 s apart, about 8.3 s in all with the first wait.
        int i = 4;
        while (i > 0)
        {
            if (i > 1)
            {
                txtFight.text = string.Empty + (i - 1);
            }
            else
            {
                txtFight.text = "FIGHT";
            }
            txtFight.gameObject.transform.localScale = new Vector3(1, 1, 1);
            iTween.ScaleTo(txtFight.gameObject, iTween.Hash("x", 0, "y", 0, "time", 1f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1.2f);
            i--;
        }
        // Runs only after the countdown, so neither fighter can move or attack before "FIGHT" has
        // been shown.
        controller.gameObject.SetActive(true);
        CockController.cock.ready();
        CockEnemy.enemy.ready();
    }

    public void PlaySound(SoundCock s)
    {
        // GetInt returns 0 for a missing key, so sound is on until SwitchSound stores a nonzero
        // value.
        if (PlayerPrefs.GetInt("sound") != 0)
        {
            return;
        }
        switch(s){
            case SoundCock.Kich:
                    AudioSource.PlayClipAtPoint(Kich, transform.position);
                break;
            case SoundCock.Hit:
                AudioSource.PlayClipAtPoint(Hit, transform.position);
                break;
            case SoundCock.Gagay:
                AudioSource.PlayClipAtPoint(Gagay, transform.position);
                break;
        }
    }

    public void SwitchSound()
    {
        // Only the zero and nonzero states of the key matter here; the button shows SoundOff after
        // the first press. PlaySound stays silent while the key is nonzero.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            btnSound.image.sprite = SoundOff;
            btnSound.GetComponent<Animator>().Play("btnSound");
            PlayerPrefs.SetInt("sound", 123);
        }
        else
        {
            btnSound.image.sprite = SoundOn;
            btnSound.GetComponent<Animator>().Play("btnSound");
            PlayerPrefs.SetInt("sound", 0);
        }
    }

    public void btnStartPress()
    {
        StartCoroutine(StartPress());
    }

    public void Rate5Sao()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + url);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ReplayGame()
    {
        // Reloading the scene creates a new instance, so win starts false again.
        Application.LoadLevel("Demo1");
    }

    public void ShowGameOver()
    {
        // win keeps its default false here, so winlose shows the game-over panel.
        ShowAds5s();
    }

    public void ShowVictory()
    {
        win = true;
        ShowAds5s();
    }

    IEnumerator StartPress()
    {
        btnStart.GetComponent<Animator>().Play("btnStart");
        yield return new WaitForSeconds(0.5f);
        iTween.ScaleTo(menu.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.linear));
        more.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(countTimeFight());
    }

    public void ShowAds5s()
    {
        // If no ad can be shown, the result panel appears at once instead of after the ad
        // callback.
        if (Advertisement.isSupported && Advertisement.IsReady())
        {
            ShowOptions opt = new ShowOptions();
            opt.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", opt);
        }
        else
        {
            winlose();
        }
    }

    void winlose()
    {
        // Hiding the controller removes the on-screen controls once the fight has ended.
        controller.SetActive(false);
        if (win)
        {
            iTween.ScaleTo(Victory.gameObject, iTween.Hash("y", 1, "time", 0.5f, "easetype", iTween.EaseType.linear));
            Facebook.Unity.FB.LogAppEvent("game_win");
        }
        else
        {
            iTween.ScaleTo(gameOver.gameObject, iTween.Hash("x", 1, "time", 0.5f, "easetype", iTween.EaseType.linear));
            Facebook.Unity.FB.LogAppEvent("game_over");
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Finished, skipped and failed ads all lead to the same result panel.
            case ShowResult.Finished:
            case ShowResult.Skipped:
            case ShowResult.Failed:
                winlose();
                break;
        }
    }

    public void MoreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.calnevia.chickenfight");
    }
}
