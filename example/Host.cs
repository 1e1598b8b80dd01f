// The start: does the Unity player's part for the scripts in src/, and no more. It builds the
// scenes they load by name, loads Loading, and reads one command a line (see README.md).
using System;
using System.Collections;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// Lines are read until input ends, when ReadLine gives null, or until a script calls
// Application.Quit. By then the constructor has loaded Loading and run its first frame.
var host = new Host();
while (!Application.hasQuit && Console.ReadLine() is string line)
{
    host.Run(line);
}

/// <summary>
/// Registers the scenes, loads Loading, and runs typed commands, each followed by one frame.
/// </summary>
public class Host
{
    public Host()
    {
        // A builder only creates objects. PlayerLoop.Frame calls it when the load is due and then
        // wakes each live behaviour it made.
        PlayerLoop.Register("Loading", () => new GameObject("Loading").AddComponent<Loading>());
        PlayerLoop.Register("MainMenu", MainMenu);
        PlayerLoop.Register("GamePlay", GamePlayScene);
        // These empty builders still put the two names in the build, so loading them switches to a
        // scene with no objects instead of printing that the scene couldn't be loaded.
        PlayerLoop.Register("InAppPurchase", () => { });
        PlayerLoop.Register("LevelSelection", () => { });
        // Loading asks for the menu in its Start, which the next frame brings.
        Run("load Loading");
        PlayerLoop.Frame();
    }

    public void Run(string line)
    {
        // Empty entries are dropped, so extra spaces pass and a blank line does nothing, not even
        // a frame.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
        {
            return;
        }
        // A command with a missing word, or a number or name that won't parse, throws. Guard
        // prints that as one line and the frame below still runs; for example "click" alone fails
        // on word[1].
        PlayerLoop.Guard(() => Command(word));
        PlayerLoop.Frame();
    }

    void Command(string[] word)
    {
        switch (word[0])
        {
            case "click":
                // Takes the first enabled behaviour on an active object, in creation order, whose
                // type has a public method of that name with no parameters. If that method returns
                // an IEnumerator, it runs as a coroutine up to its first yield.
                var behaviour = PlayerLoop.Live().FirstOrDefault(b => b.GetType().GetMethod(word[1], Type.EmptyTypes) != null);
                if (behaviour == null)
                {
                    Console.WriteLine("nothing here has " + word[1]);
                }
                else if (behaviour.GetType().GetMethod(word[1], Type.EmptyTypes).Invoke(behaviour, null) is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
                break;
            case "key":
                // The key counts as pressed only in the frame Run adds next, since Frame clears
                // Input.held after Update.
                Input.held = Enum.Parse<KeyCode>(word[1]);
                break;
            case "wait":
                // Seconds become 0.02 s frames, rounded: "wait 0.1" is 5 frames and "wait 2.5" is
                // 125, and Run adds one more. Anything under 0.01 gives no frames here.
                for (int i = (int)Math.Round(double.Parse(word[1]) / PlayerLoop.frameTime); i > 0; i--)
                {
                    PlayerLoop.Frame();
                }
                break;
            case "set":
                // The target is named as type.field, e.g. "vThirdPersonMotor.currentHealth". IsA
                // also matches base types, so that reaches the hero's vThirdPersonController.
                // Convert.ChangeType turns "true" or "50" into the public field's type.
                string[] name = word[1].Split('.');
                var target = PlayerLoop.Live().FirstOrDefault(b => IsA(b.GetType(), name[0]));
                var field = target?.GetType().GetField(name[1]);
                if (field == null)
                {
                    Console.WriteLine("nothing here has " + word[1]);
                    break;
                }
                field.SetValue(target, Convert.ChangeType(word[2], field.FieldType));
                break;
            case "pref":
                PlayerPrefs.SetInt(word[1], int.Parse(word[2]));
                break;
            case "load":
                // The scene changes at the start of the frame Run adds, so it is built, awake and
                // started when the command returns.
                SceneManager.LoadScene(word[1]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command " + word[0]);
                break;
        }
    }

    static bool IsA(Type type, string name)
    {
        // Climbs base types until null above System.Object, comparing simple names without
        // namespaces.
        return type != null && (type.Name == name || IsA(type.BaseType, name));
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        Console.WriteLine("active: " + string.Join(", ", PlayerLoop.objects.Where(o => o.activeSelf).Select(o => o.name)));
        foreach (var o in PlayerLoop.objects)
        {
            if (o.GetComponent<Text>() is Text text)
            {
                Console.WriteLine(o.name + " text: " + text.text);
            }
            if (o.GetComponent<Image>() is Image image)
            {
                Console.WriteLine(o.name + " image: " + image.sprite?.name + ", fill " + image.fillAmount);
            }
        }
        Console.WriteLine("timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.ints.Select(p => p.Key + " " + p.Value)));
    }

    static void MainMenu()
    {
        // VolumeButton is set before Fill so Fill keeps it. Its Image is added after Fill, so it
        // gets the sprite then held in VolumeOn, whose name the tests read.
        var menu = new GameObject("GameStart").AddComponent<GameStart>();
        menu.VolumeButton = new GameObject("VolumeButton");
        Fill(menu);
        menu.VolumeButton.AddComponent<Image>().sprite = menu.VolumeOn;
        new GameObject("Camera").AddComponent<Camera>();
    }

    static void GamePlayScene()
    {
        var hero = new GameObject("Hero");
        var motor = hero.AddComponent<vThirdPersonController>();
        motor.currentHealth = motor.maxHealth = 100;
        hero.AddComponent<vMeleeManager>();
        var player = hero.AddComponent<PlayerController>();
        player.GroundButtons = Objects("GroundButton", 3);
        player.FlyButtons = Objects("FlyButton", 2);
        // The fly buttons get ButtonHandlers before Fill, which keeps any field already set.
        foreach (var button in player.FlyButtons)
        {
            button.AddComponent<ButtonHandler>();
        }
        Fill(player);
        player.Weapon.SetActive(false);
        Fill(hero.AddComponent<HitSounds>());

        var play = new GameObject("GamePlay").AddComponent<GamePlay>();
        play.players = hero;
        // Twenty levels, with spawn points SpawnPoint1 to SpawnPoint20 spaced 10 apart along x,
        // from 0 to 190.
        play.Level = Objects("Level", 20);
        play.pos = Objects("SpawnPoint", 20).Select(o => o.transform).ToArray();
        for (int i = 0; i < 20; i++)
        {
            play.pos[i].position = new Vector3(10 * i, 0, 0);
        }
        // Kill targets are 4 plus the level, indexed by level - 1: level 1 needs 5 and level 20
        // needs 24.
        play._totalEnemies = Enumerable.Range(1, 20).Select(level => 4 + level).ToArray();
        play.pMeshForMaterial = Objects("HeroMesh", 2);
        foreach (var mesh in play.pMeshForMaterial)
        {
            mesh.AddComponent<SkinnedMeshRenderer>();
        }
        play.playerMaterials = Enumerable.Range(1, 3).Select(i => new Material { name = "playerMaterial" + i }).ToArray();
        play.MainSound = new GameObject("MainSound");
        play.MainSound.AddComponent<AudioSource>();
        play.level_instruction = "Punch and kick every enemy to clear the level.";
        Fill(play);

        Fill(new GameObject("HUD").AddComponent<HUDController>());
        // LevelManger sets LevelManger.ins in its Awake, which this scene's first frame calls.
        new GameObject("LevelManger").AddComponent<LevelManger>();
        new GameObject("Camera").AddComponent<Camera>();
    }

    static GameObject[] Objects(string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => new GameObject(name + i)).ToArray();
    }

    /// <summary>
    /// Fills each object field the scene left empty with a blank placeholder named after the field.
    /// </summary>
    static void Fill(Component component)
    {
        // GetFields returns public fields only, and a value-type field is never null, so only
        // empty object references are filled. Each new GameObject joins the scene's list, so
        // blanks can be clicked or shown.
        foreach (var field in component.GetType().GetFields().Where(f => f.GetValue(component) == null))
        {
            Type type = field.FieldType;
            if (type == typeof(GameObject))
            {
                field.SetValue(component, new GameObject(field.Name));
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // A component field gets a fresh object of its own, named after the field, so Show
                // prints a Text field under that name.
                field.SetValue(component, new GameObject(field.Name).AddComponent(type));
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // GameObject is tested first because it lacks the parameterless constructor
                // Activator needs. Assets get plain instances named after the field, so a clip
                // field Sound_Touch prints as "sound Sound_Touch".
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = field.Name;
                field.SetValue(component, asset);
            }
        }
    }
}
