/*
 * Drives the main menu. The back key or the Exit button opens a rating panel, and both RateNow and
 * RateLater lead on to an exit confirmation whose buttons either quit or close it. A volume button
 * toggles AudioListener.volume between 1 and 0 and swaps its sprite to match. PlayLevel shows an
 * interstitial and loads the InAppPurchase scene, while Rate and More open store pages.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{
    public GameObject RateWind;
    public GameObject ExitWind;

    public GameObject VolumeButton;
    public Sprite VolumeOn;
    public Sprite VolumeOff;

    public AudioClip Sound_Touch;

    bool VolumeTrig;

    void Start()
    {
        // Time.timeScale lasts across scene loads, so a near-zero value left by the gameplay Pause
        // would otherwise carry into the menu.
        Time.timeScale = 1;
        // The toggle follows AudioListener.volume, which lasts across scenes, so a game muted
        // earlier comes back to the menu showing the off sprite.
        VolumeTrig = AudioListener.volume > 0;
        VolumeButton.GetComponent<Image>().sprite = VolumeTrig ? VolumeOn : VolumeOff;
        ExitWind.SetActive(false);
        RateWind.SetActive(false);
    }


    public void PlaySound()
    {
        // With no volume argument the clip plays at full volume, but AudioListener.volume still
        // scales it, so a muted menu stays silent.
        AudioSource.PlayClipAtPoint(Sound_Touch, Camera.main.transform.position);
    }


    void Update()
    {
        // GetKeyDown is true only on the frame the back button goes down, so one press runs Exit
        // once however long it is held.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Exit();
        }
    }

    public void PlayLevel()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
        PlaySound();
        SceneManager.LoadScene("InAppPurchase");
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");

    }

    public void More()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

    }

    public void Exit()
    {
        PlaySound();
        // The rating panel comes first; the exit prompt only appears after the player chooses
        // RateNow or RateLater.
        RateWind.SetActive(true);
        ExitWind.SetActive(false);
    }


    public void RateLater()
    {
        PlaySound();
        RateWind.SetActive(false);
        ExitWind.SetActive(true);
    }

    public void RateNow()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        ExitWind.SetActive(true);
        RateWind.SetActive(false);
    }

    public void ExitNow()
    {
        PlaySound();
        Application.Quit();
    }

    public void ExitLater()
    {
        PlaySound();
        ExitWind.SetActive(false);
    }

    public void Volume_Button()
    {
        PlaySound();

        // Only 1 and 0 are ever set here: since Start treats any volume above 0 as on, the first
        // press always mutes.
        VolumeTrig = !VolumeTrig;
        if (VolumeTrig == true)
        {
            AudioListener.volume = 1;
            VolumeButton.GetComponent<Image>().sprite = VolumeOn;
        }
        else
        {
            AudioListener.volume = 0;
            VolumeButton.GetComponent<Image>().sprite = VolumeOff;
        }

    }

}
