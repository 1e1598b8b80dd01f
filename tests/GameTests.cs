/*
 * Runs the example host in process and checks what it prints and the state of the scene's objects
 * after typed commands. The constructor points Console at a StringWriter before building the host,
 * so the first frames' scene lines are captured. It also resets AudioListener.volume, which a mute
 * would otherwise carry into the next test. Said returns and clears the captured text, so tests
 * call it once to drop earlier output. PlayerPrefs stays filled between tests, so each test sets
 * the keys it reads.
 */
using System;
using System.IO;
using System.Linq;
using Invector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Drives the example's host with the commands a user types. The engine stand-in's state is
/// static, as Unity's is, so the tests run one at a time in this class and set what each needs.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;

    public GameTests()
    {
        Console.SetOut(output);
        AudioListener.volume = 1;
        host = new Host();
    }

    const string Store = "open https://play.google.com/store/apps/details?id=com.example.game\n";

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Run(line);
        }
    }

    /// <summary>
    /// What the game printed since the last call.
    /// </summary>
    string Said()
    {
        string said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>
    /// Uses the stub's FindObjectOfType, so only components on active objects count, and it gives
    /// null when none fits.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    GamePlay Level(int level, int player = 0)
    {
        // The prefs are in place before the load. The frame Run adds after "load GamePlay" builds
        // the scene and runs Awake and Start, so Find sees the new GamePlay.
        Run("pref CurrentLevel " + level, "pref PlayerIndex " + player, "load GamePlay");
        return Find<GamePlay>();
    }

    /// <summary>
    /// Plays the level from a total of 1000 with a level score of 120 up to its kill target.
    /// </summary>
    GamePlay Win(int level)
    {
        Run("pref TotalScore 1000");
        var play = Level(level);
        // countEnemies is set to the level's target, e.g. 6 for level 2, since _totalEnemies[1] is
        // 4 + 2.
        Run("set GamePlay._lvlScore 120", "set GamePlay.countEnemies " + play._totalEnemies[level - 1], "wait 4");
        return play;
    }

    [Fact]
    public void Start_LoadingOpensTheMainMenu()
    {
        // The "\r" is dropped so the check holds with either line ending.
        Assert.Contains("scene Loading\nscene MainMenu\n", output.ToString().Replace("\r", ""));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Play_AsksAdZeroAndOpensTheShop()
    {
        Run("click PlayLevel");
        Assert.Contains("ad placement 0: no ad shown\nsound Sound_Touch at volume 1\nscene InAppPurchase\n", Said());
    }

    [Fact]
    public void RateAndMore_OpenTheStoreAndDeveloperPages()
    {
        Said();
        Run("click Rate", "click More");
        Assert.Equal("sound Sound_Touch at volume 1\n" + Store + "sound Sound_Touch at volume 1\n"
            + "open https://play.google.com/store/apps/developer?id=Example+Studio\n", Said());
    }

    [Fact]
    public void ExitPrompts_RateFirstThenExit()
    {
        var menu = Find<GameStart>();
        Said();
        Run("key Escape");
        Assert.Equal("sound Sound_Touch at volume 1\n", Said());
        Assert.True(menu.RateWind.activeSelf);
        Run("click RateLater");
        Assert.False(menu.RateWind.activeSelf);
        Assert.True(menu.ExitWind.activeSelf);
        Run("click ExitLater");
        Assert.False(menu.ExitWind.activeSelf);
        Run("key Escape", "click RateNow");
        Assert.Contains(Store, Said());
        Assert.False(menu.RateWind.activeSelf);
        Assert.True(menu.ExitWind.activeSelf);
        Run("click ExitNow");
        Assert.EndsWith("quit\n", Said());
    }

    [Fact]
    public void Mute_LastsAcrossScenesUntilPressedAgain()
    {
        // The click on More after muting plays its touch sound at volume 0. The mute survives the
        // reload because AudioListener.volume is static, so the newly built menu shows VolumeOff.
        Run("click Volume_Button", "click More");
        Assert.Contains("sound Sound_Touch at volume 0", Said());
        Assert.Equal("VolumeOff", Find<GameStart>().VolumeButton.GetComponent<Image>().sprite.name);
        Run("load MainMenu");
        var menu = Find<GameStart>();
        Assert.Equal("VolumeOff", menu.VolumeButton.GetComponent<Image>().sprite.name);
        Run("click Volume_Button", "click More");
        Assert.Contains("sound Sound_Touch at volume 1", Said());
        Assert.Equal("VolumeOn", menu.VolumeButton.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void LevelSetUp_ChosenLevelHeroAndSpawnPoint()
    {
        // Level 3 with player 1: only Level3 (index 2) is active and each mesh gets
        // playerMaterials[1]. The hero stands on pos[2] at (20, 0, 0), and the total reads 7, that
        // is 4 + 3.
        var play = Level(3, 1);
        Assert.Equal(new[] { play.Level[2] }, play.Level.Where(level => level.activeSelf));
        Assert.All(play.pMeshForMaterial, mesh => Assert.Same(play.playerMaterials[1], mesh.GetComponent<SkinnedMeshRenderer>().material));
        Assert.Equal(play.pos[2].position, play.players.transform.position);
        Assert.Equal(play._totalEnemies[2].ToString(), play.txt_total.text);
        Assert.True(play.WinControls.activeSelf);
        Assert.False(play.WinHint.activeSelf);

        play = Level(1);
        Assert.Equal(play.level_instruction.Substring(0, 1), play.txt_Hint.text);
        Assert.False(play.WinControls.activeSelf);
        Run("wait 3");
        Assert.Equal(play.level_instruction, play.txt_Hint.text);
        Run("click Ok");
        Assert.False(play.WinHint.activeSelf);
        Assert.True(play.WinControls.activeSelf);
    }

    [Fact]
    public void Win_BanksTheBonusOnceAndOddLevelsAskForARatingFirst()
    {
        var play = Win(2);
        // 1620 is the 1000 already banked plus the 620 shown, which is the 120 level score and 500
        // more. Winning again with more kills leaves it unchanged.
        Assert.Equal(1620, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("620", play.txt_LvlUp.text);
        Assert.True(play.WinLevelUp.activeSelf);
        Run("set GamePlay.countEnemies " + (play._totalEnemies[1] + 2), "wait 4");
        Assert.Equal(1620, PlayerPrefs.GetInt("TotalScore"));

        foreach (string answer in new[] { "CancelRate", "LvlUpRate" })
        {
            // On level 3 the rating window comes first and nothing is banked yet. Either answer
            // then banks the same 620, and only LvlUpRate opens the store.
            play = Win(3);
            Assert.True(play.WinLvlUpRate.activeSelf);
            Assert.False(play.WinLevelUp.activeSelf);
            Assert.Equal(1000, PlayerPrefs.GetInt("TotalScore"));
            Said();
            Run("click " + answer, "wait 1");
            Assert.Equal(answer == "LvlUpRate", Said().Contains(Store));
            Assert.Equal(1620, PlayerPrefs.GetInt("TotalScore"));
            Assert.Equal("620", play.txt_LvlUp.text);
            Assert.True(play.WinLevelUp.activeSelf);
        }
    }

    [Fact]
    public void Fail_BanksTheScoreWithoutBonus()
    {
        Run("pref TotalScore 1000");
        var play = Level(2);
        Run("set GamePlay._lvlScore 120", "click ILevelFailed", "wait 2.5");
        // A failed level adds only the level score: 1000 + 120.
        Assert.Equal(1120, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("120", play.txt_LvlFail.text);
        Assert.True(play.WinFailed.activeSelf);
    }

    [Fact]
    public void PauseAndResume()
    {
        var play = Level(2);
        Run("click Pause");
        Assert.True(play.WinPause.activeSelf);
        Assert.False(play.WinMain.activeSelf);
        // The stub's clock then moves 0.02 × 0.00099 s a frame, so a 1 s wait would need about
        // 50,500 frames.
        Assert.Equal(0.00099f, Time.timeScale);
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(play.WinPause.activeSelf);
        Assert.True(play.WinMain.activeSelf && play.WinControls.activeSelf);
    }

    [Fact]
    public void LeavingALevel_NextRestartHome()
    {
        Run("pref UnlockedLevel 0", "pref Stars3 0");
        Level(3);
        Said();
        Run("click NextLevel");
        // From level 3 the scripts ask for ad 2 and store 3 stars and an unlock of 4.
        // LevelCompleted below never lowers these: 1 star doesn't beat 3, and from level 2 the
        // next level, 3, is below 4.
        Assert.Matches("^ad placement 2.*\n.*\nscene LevelSelection\n$", Said());
        Assert.Equal(3, PlayerPrefs.GetInt("Stars3"));
        Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevel"));
        LevelManger.ins.LevelCompleted(1);
        Run("pref CurrentLevel 2");
        LevelManger.ins.LevelCompleted(1);
        Assert.Equal(3, PlayerPrefs.GetInt("Stars3"));
        Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevel"));

        Level(3);
        Said();
        Run("click Restart");
        Assert.Matches("^ad placement 3.*\n.*\nscene GamePlay\n", Said());
        Run("click Home");
        Assert.Contains("scene MainMenu", Said());
    }

    [Fact]
    public void HealthBar_EasesTowardHealth()
    {
        Level(2);
        var bar = Find<HUDController>().healthSlider;
        Run("set vThirdPersonMotor.currentHealth 50");
        // After one frame the bar has just begun to fall from 1 toward 0.5. After 51 more frames
        // it lies between 0.55 and 0.8.
        Assert.InRange(bar.fillAmount, 0.9f, 0.999f);
        Run("wait 1");
        Assert.InRange(bar.fillAmount, 0.55f, 0.8f);
    }

    [Fact]
    public void HitSounds_EachPlaysItsOwnClip()
    {
        Level(2);
        Said();
        Run("click RightPunch", "click LeftPunch", "click Kick", "click WeaponHit");
        Assert.Equal("sound RPunch at volume 1\nsound LPunch at volume 1\nsound RKick at volume 1\nsound Hit at volume 1\n", Said());
    }

    [Fact]
    public void Flight_SwapsButtonsAndFlames()
    {
        var player = Level(2).players.GetComponent<PlayerController>();
        var handler = player.FlyButtons[0].GetComponent<ButtonHandler>();
        // "wait 0.2" runs 10 frames, and Run adds one more.
        Run("set vThirdPersonController.isFlying true", "wait 0.2");
        Assert.All(player.FlyButtons, button => Assert.True(button.activeSelf));
        Assert.All(player.GroundButtons, button => Assert.False(button.activeSelf));
        Assert.True(player.rightFlame.activeSelf && player.leftFlame.activeSelf);

        // On landing with the fly button held, ground buttons show and flames go out at once. The
        // fly button stays up and pressed until 0.1 s later.
        handler.pressed = true;
        Run("set vThirdPersonController.isFlying false");
        Assert.All(player.GroundButtons, button => Assert.True(button.activeSelf));
        Assert.False(player.rightFlame.activeSelf || player.leftFlame.activeSelf);
        Assert.True(handler.pressed && player.FlyButtons[0].activeSelf);
        Run("wait 0.1");
        Assert.All(player.FlyButtons, button => Assert.False(button.activeSelf));
        Assert.False(handler.pressed);

        // Taking off within 0.1 s of the last grounded frame keeps the fly button held.
        Run("set vThirdPersonController.isFlying true");
        handler.pressed = true;
        Run("wait 0.1");
        Assert.True(handler.pressed);

        Said();
        Run("click FlyUpSound");
        Assert.Equal("sound flyUp at volume 0.7\n", Said());
    }

    [Fact]
    public void Weapon_InTheRightHandOnWeaponLevels()
    {
        var hero = Level(4).players;
        var weapon = hero.GetComponent<PlayerController>().Weapon;
        // On level 4 the weapon shows and is the melee manager's right weapon. On level 3 it stays
        // hidden and no right weapon is set.
        Assert.True(weapon.activeSelf);
        Assert.Same(weapon, hero.GetComponent<vMeleeManager>().rightWeapon);

        hero = Level(3).players;
        Assert.False(hero.GetComponent<PlayerController>().Weapon.activeSelf);
        Assert.Null(hero.GetComponent<vMeleeManager>().rightWeapon);
    }
}
