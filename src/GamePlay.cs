/*
 * Runs one gameplay level. Awake reads CurrentLevel and PlayerIndex from PlayerPrefs, activates
 * only that level, skins the player meshes and moves the player to that level's spawn point.
 * Update shows countEnemies, which this class never changes, and starts ILevelUp once it reaches
 * the level's target; ILevelFailed is public and is not started here. Both the win path and the
 * fail path add _lvlScore to the stored TotalScore, the win adding a 500 bonus, and then show
 * their panel. The UI buttons play a touch sound and then switch panels, time scale or scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GamePlay : MonoBehaviour
{
    [Separator("Positions")]
    public Transform[] pos;

    private bool isComplete;
    private int pId;
    /// <summary>
    /// Mirrors the TotalScore PlayerPrefs key; each win or fail writes the new sum back and rereads
    /// it.
    /// </summary>
    private int _totalScore;

    [Separator("Levels & Players")]
    [Space]
    public GameObject[] Level;
    public GameObject players;
    public GameObject[] pMeshForMaterial;
    /// <summary>
    /// Indexed by PlayerIndex; every mesh in pMeshForMaterial gets that same material.
    /// </summary>
    public Material[] playerMaterials;

    [Separator("Canvases")]
    public GameObject WinLevelUp;
    public GameObject WinFailed;
    public GameObject WinPause;
    public GameObject WinControls;
    public GameObject WinMain;
    public GameObject WinHint;
    public GameObject WinLvlUpRate;


    [HideInInspector] public int _lvlScore;
    [HideInInspector] public int countEnemies;

    [Separator("Text")]
    public Text txt_cmplt;
    public Text txt_total;
    public Text txt_LvlUp;
    public Text txt_LvlFail;
    public Text txt_Hint;

    [Separator("Sounds")]
    public AudioClip Sound_Touch;
    public AudioClip audioLevelUp;
    public AudioClip audioLevelFail;
    public GameObject MainSound;
    

    [Separator("Level instructions")]
    [Space]
    public string level_instruction;
    string Message;


    [Separator("Enemies & Buttons")]
    public int[] _totalEnemies;

    /// <summary>
    /// Awake overwrites the initial 1; CurrentLevel must be saved before this scene loads, since
    /// GetInt returns 0 for a missing key.
    /// </summary>
    private int indexLevel=1;

    void Awake()
    {
        indexLevel = PlayerPrefs.GetInt("CurrentLevel");
        pId = PlayerPrefs.GetInt("PlayerIndex");

        players.SetActive(true);

        for (int i = 0; i < pMeshForMaterial.Length; i++)
        {
            pMeshForMaterial[i].GetComponent<SkinnedMeshRenderer>().material = playerMaterials[pId];
        }


        // Deactivates every level first, so only the current one remains active.
        for (int i = 0; i < Level.Length; i++)
        {
            Level[i].SetActive(false);
        }
        Level[indexLevel-1].SetActive(true);
        print("Level : " + indexLevel);
        print("Player : " + (pId+1));

        players.transform.position = pos[indexLevel - 1].transform.position;
        players.transform.rotation = pos[indexLevel - 1].transform.rotation;

        WinControls.SetActive(false);
    }

    void Start()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
        // Time.timeScale lasts across scene loads, and Pause leaves it near zero before Restart or
        // Home can reload.
        Time.timeScale = 1;
        _totalScore = PlayerPrefs.GetInt("TotalScore");
        _lvlScore = 0;

        WinLvlUpRate.SetActive(false);
        WinLevelUp.SetActive(false);
        WinFailed.SetActive(false);
        WinPause.SetActive(false);
        WinHint.SetActive(false);

        txt_total.text = _totalEnemies[indexLevel-1].ToString();

        // Level 1 shows the hint panel typing its instruction, with controls held back until Ok;
        // later levels show controls at once, since Awake hid them.
        if (indexLevel == 1)
        {
            WinHint.SetActive(true);
            StartCoroutine(Wait_String(level_instruction));

        }
        if (indexLevel > 1)
        {
            WinControls.SetActive(true);

        }
    }

    void Update()
    {
        txt_cmplt.text = countEnemies.ToString();

        // isComplete latches, so the coroutine starts only once even though the condition stays
        // true on later frames.
        if (countEnemies >= _totalEnemies[indexLevel-1] && !isComplete )
        {
            print("Level complete");
            isComplete = true;
            StartCoroutine(ILevelUp());
        }
    }

    public IEnumerator ILevelUp()
    {
        // WaitForSeconds counts scaled time, so a pause during these delays stretches them.
        yield return new WaitForSeconds(1.5f);
        WinMain.SetActive(false);
        WinControls.SetActive(false);
        MainSound.GetComponent<AudioSource>().enabled = false;
        AudioSource.PlayClipAtPoint(audioLevelUp, Camera.main.transform.position, 0.7f);
        yield return new WaitForSeconds(2f);

        // Odd levels above 1 (3, 5, 7…) show the rate prompt first, and its buttons run
        // ILevelUpRate; level 1 and even levels award the score here directly.
        if(indexLevel%2!=0 && indexLevel != 1)
        {
            WinLvlUpRate.SetActive(true);
        }
        else
        {
            // With a total of 1000 and a level score of 200, this stores 1700 and the panel shows
            // 700.
            PlayerPrefs.SetInt("TotalScore", (_totalScore + _lvlScore+500));
            _totalScore = PlayerPrefs.GetInt("TotalScore");

            print("Level Up");
            txt_LvlUp.text = (_lvlScore + 500).ToString();
            WinLevelUp.SetActive(true);
        }    

    }

    public IEnumerator ILevelFailed()
    {
        yield return new WaitForSeconds(0.5f);
        WinMain.SetActive(false);
        WinControls.SetActive(false);
        MainSound.GetComponent<AudioSource>().enabled = false;
        AudioSource.PlayClipAtPoint(audioLevelFail, Camera.main.transform.position, 0.7f);
        yield return new WaitForSeconds(1.5f);

        // A failed level still banks its score, but gets no 500 bonus.
        PlayerPrefs.SetInt("TotalScore", (_totalScore + _lvlScore));
        _totalScore = PlayerPrefs.GetInt("TotalScore");

        print("Level Fail");
        txt_LvlFail.text = _lvlScore.ToString();
        WinFailed.SetActive(true);
    }

    public IEnumerator ILevelUpRate()
    {
        yield return new WaitForSeconds(0.5f);

        PlayerPrefs.SetInt("TotalScore", (_totalScore + _lvlScore + 500));
        _totalScore = PlayerPrefs.GetInt("TotalScore");

        txt_LvlUp.text= (_lvlScore + 500).ToString();
        WinLevelUp.SetActive(true);
    }

    IEnumerator Wait_String(string s)
    {
        Message = s;
        txt_Hint.text = string.Empty;
        // Appends one character every 0.035 s, so a 40-character instruction takes about 1.4 s to
        // type out.
        foreach (char letter in Message.ToCharArray())
        {
            txt_Hint.text += letter;
            yield return new WaitForSeconds(0.035f);
        }
    }



    public void PlaySound()
    {
        AudioSource.PlayClipAtPoint(Sound_Touch, Camera.main.transform.position, 0.7f);
    }

    public void Pause()
    {
        PlaySound();
        // Scales game time to about a thousandth of normal; Resume puts it back to 1.
        Time.timeScale = 0.00099f;
        WinMain.SetActive(false);
        WinControls.SetActive(false);
        WinPause.SetActive(true);
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");

    }

    public void Resume()
    {
        PlaySound();
        Time.timeScale = 1;
        WinPause.SetActive(false);
        WinMain.SetActive(true);
        WinControls.SetActive(true);
    }

    public void Restart()
    {
        ConsoliAds.Instance.ShowInterstitial(3);
        PlaySound();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void Home()
    {
        PlaySound();
        SceneManager.LoadScene("MainMenu");
    }

    public void NextLevel()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        PlaySound();
        MarkLevelCompleted();
    }


    void MarkLevelCompleted()
    {
        LevelManger.ins.LevelCompleted(3);
        SceneManager.LoadScene("LevelSelection");
    }

    /// <summary>
    /// Both answers to the rate prompt close it and run ILevelUpRate, so the bonus is awarded
    /// whether or not the player rates.
    /// </summary>
    public void CancelRate()
    {
        WinLvlUpRate.SetActive(false);
        StartCoroutine(ILevelUpRate());
    }
    public void LvlUpRate()
    {
        Rate();
        WinLvlUpRate.SetActive(false);
        StartCoroutine(ILevelUpRate());
    }
    /// <summary>
    /// Closes the level 1 hint and brings up the controls that Start kept hidden.
    /// </summary>
    public void Ok()
    {
        PlaySound();
        WinHint.SetActive(false);
        WinControls.SetActive(true);
    }
}
