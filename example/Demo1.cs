// The host of scene Demo1, Unity's part: it builds the scene with blank placeholders for art, runs
// frames of a fixed step, and hands on the buttons, keys and contacts typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Demo1
{
    /// <summary>
    /// Length of every simulated frame in seconds. Frames turns a duration into a count of these,
    /// so 1 second is 50 frames and 1.2 seconds is 60.
    /// </summary>
    const float Step = 0.02f;

    /// <summary>
    /// The scene's UI buttons and the cameraIntro method each one calls.
    /// </summary>
    static readonly Dictionary<string, Action<cameraIntro>> buttons = new Dictionary<string, Action<cameraIntro>>
    {
        ["btnStartPress"] = intro => intro.btnStartPress(),
        ["SwitchSound"] = intro => intro.SwitchSound(),
        ["Rate5Sao"] = intro => intro.Rate5Sao(),
        ["MoreGame"] = intro => intro.MoreGame(),
        ["QuitGame"] = intro => intro.QuitGame(),
        ["ReplayGame"] = intro => intro.ReplayGame(),
    };

    /// <summary>
    /// Every collider of the scene by OWNER/PART, e.g. Enemy/Left_Leg.
    /// </summary>
    static readonly Dictionary<string, Collider> colliders = new Dictionary<string, Collider>();

    /// <summary>
    /// Reads commands from standard input, one per line, until the input ends or the game quits.
    /// </summary>
    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        // This must be set before the first LoadLevel, which unloads the current scene and then
        // calls this delegate to build the new one. The same hookup serves any later reload.
        Engine.loadScene = Load;
        Application.LoadLevel("Demo1");
        string line;
        // A quit stops the loop before the next line is read, so commands after it are neither run
        // nor answered.
        while (!Engine.quitting && (line = input.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces do no harm. A blank line yields no words
            // and is reported as unreadable.
            if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine("cannot read: " + line);
            }
            else if (!Engine.quitting)
            {
                // Each accepted command ends in one status line, which starts with "Player " and
                // marks where that command's output ends.
                Console.WriteLine(Status());
            }
        }
    }

    /// <summary>
    /// Accepts "click BUTTON", "key KEY SECONDS", "wait SECONDS" and "touch OWNER/PART OWNER/PART".
    /// Anything else, including an unknown name or a bad duration, returns false before the scene
    /// is touched.
    /// </summary>
    static bool Command(string[] words)
    {
        float seconds = 0;
        if (words.Length == 2 && words[0] == "click" && buttons.TryGetValue(words[1], out Action<cameraIntro> press))
        {
            // The button's method runs at once with no frame stepped, and its status line follows
            // straight after.
            press(cameraIntro.camera);
        }
        else if (words.Length == 3 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key) && Seconds(words[2], out seconds))
        {
            // Enum.TryParse also accepts plain numbers such as "7", so the IsDefined check in the
            // condition keeps only the listed keys.
            Engine.SetKey(key, true);
            Frames(seconds);
            // Releasing the key and stepping one more frame lets scripts see GetKeyUp. "key D 1"
            // holds D for 50 frames, then runs a 51st frame with it up. A duration that rounds to
            // zero frames sets and clears the key with no frame between, so no script sees it.
            Engine.SetKey(key, false);
            Frames(Step);
        }
        else if (words.Length == 2 && words[0] == "wait" && Seconds(words[1], out seconds))
        {
            // "wait 0", or any duration under half a step, runs no frame but still prints a
            // status.
            Frames(seconds);
        }
        else if (words.Length == 3 && words[0] == "touch" && colliders.TryGetValue(words[1], out Collider leg) && colliders.TryGetValue(words[2], out Collider part))
        {
            // words[1] is the touching collider and words[2] is the part whose components get
            // OnTriggerEnter with it. So "touch Enemy/Left_Leg Player/Head" is the enemy's left
            // leg striking the player's head.
            Engine.SendTrigger(part.gameObject, leg);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Parsed with the invariant culture so "1.2" reads the same on every machine; a negative
    /// duration is refused.
    /// </summary>
    static bool Seconds(string word, out float seconds)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
    }

    static void Frames(float seconds)
    {
        // Rounds to the nearest whole number of frames, so 0.64 seconds gives 32 frames.
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
        {
            Engine.Step(Step);
        }
    }

    static string Status()
    {
        cameraIntro intro = cameraIntro.camera;
        // Victory is read on y and the other panels on x, because NewPanel starts gameOver at
        // (0,1) and Victory at (1,0). Each reported axis is therefore the one that starts at 0,
        // while menu keeps the default scale of 1.
        return string.Format(CultureInfo.InvariantCulture, "Player {0} | Enemy {1} | text {2} | menu {3:F2} gameOver {4:F2} Victory {5:F2} controller {6} | sound {7}",
            Fighter(CockController.cock, CockController.cock.imgHP), Fighter(CockEnemy.enemy, CockEnemy.enemy.imgHP), intro.txtFight.text,
            intro.menu.transform.localScale.x, intro.gameOver.transform.localScale.x, intro.Victory.transform.localScale.y,
            intro.controller.activeSelf ? "on" : "off", intro.btnSound.image.sprite.name);
    }

    /// <summary>
    /// Gives x and z, then the clip last played and the health bar's fill, e.g. "250.00,295.00
    /// fightIdle hp 1.00".
    /// </summary>
    static string Fighter(Component fighter, Image hp)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0:F2},{1:F2} {2} hp {3:F2}",
            fighter.transform.position.x, fighter.transform.position.z, fighter.GetComponent<Animation>().clip, hp.fillAmount);
    }

    /// <summary>
    /// Runs from Application.LoadLevel after the old scene is destroyed. Clearing colliders drops
    /// names that still point at destroyed parts before the new parts are registered.
    /// </summary>
    static void Load(string scene)
    {
        colliders.Clear();
        // Both fighters stand at z 295, the player at x 250 and the enemy at x 262.
        GameObject player = NewFighter("Player", 250);
        CockController cock = player.AddComponent<CockController>();
        cock.imgHP = new GameObject("PlayerHP").AddComponent<Image>();
        GameObject enemyObject = NewFighter("Enemy", 262);
        CockEnemy enemy = enemyObject.AddComponent<CockEnemy>();
        enemy.imgHP = new GameObject("EnemyHP").AddComponent<Image>();
        enemy.CockPlayer = player.transform;
        // For each fighter this makes one head part with dame 20 and one body part with dame 10,
        // and gives each part's script the fighter it belongs to.
        foreach (bool head in new[] { true, false })
        {
            takeDameCock mine = NewPart("Player", head ? "Head" : "Body", null).AddComponent<takeDameCock>();
            mine.cock = cock;
            mine.head = head;
            mine.dame = head ? 20 : 10;
            takeDameEnemy theirs = NewPart("Enemy", head ? "Head" : "Body", null).AddComponent<takeDameEnemy>();
            theirs.cock = enemy;
            theirs.head = head;
            theirs.dame = head ? 20 : 10;
        }
        // Legs carry only a collider and a tag, "Player" on the player's and "enemy" on the
        // enemy's. Head and body parts are left with no tag.
        foreach (string leg in new[] { "Left_Leg", "Right_Leg" })
        {
            NewPart("Player", leg, "Player");
            NewPart("Enemy", leg, "enemy");
        }

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Animator>().enabled = false;
        cameraIntro intro = camera.AddComponent<cameraIntro>();
        intro.controller = new GameObject("controller");
        intro.controller.SetActive(false);
        intro.txtFight = new GameObject("txtFight").AddComponent<Text>();
        intro.menu = new GameObject("menu");
        intro.gameOver = NewPanel("gameOver", 0, 1);
        intro.Victory = NewPanel("Victory", 1, 0);
        // Named sprites let Status print which of the two the sound button shows.
        intro.SoundOn = new Sprite { name = "SoundOn" };
        intro.SoundOff = new Sprite { name = "SoundOff" };
        intro.btnSound = NewButton("btnSound", intro.SoundOn);
        intro.btnStart = NewButton("btnStart", null);
        intro.url = "gamecock";
        intro.more = new GameObject("more");
        intro.Kich = new AudioClip { name = "Kich" };
        intro.Hit = new AudioClip { name = "Hit" };
        intro.Gagay = new AudioClip { name = "Gagay" };
        // The scene's first frame, in which Start runs.
        Engine.Step(Step);
    }

    /// <summary>
    /// A fighter whose animation starts on its default clip, as Unity plays it.
    /// </summary>
    static GameObject NewFighter(string name, float x)
    {
        GameObject fighter = new GameObject(name);
        fighter.transform.position = new Vector3(x, 0, 295);
        fighter.AddComponent<Animation>().Play("fightIdle");
        return fighter;
    }

    /// <summary>
    /// Registers the collider as OWNER/NAME for touch commands; a repeated key replaces the earlier
    /// entry. AddComponent runs a script's Awake at once, before the caller sets its fields.
    /// </summary>
    static GameObject NewPart(string owner, string name, string tag)
    {
        GameObject part = new GameObject(name);
        part.tag = tag;
        colliders[owner + "/" + name] = part.AddComponent<Collider>();
        return part;
    }

    static GameObject NewPanel(string name, float x, float y)
    {
        GameObject panel = new GameObject(name);
        panel.transform.localScale = new Vector3(x, y, 1);
        return panel;
    }

    /// <summary>
    /// The Image sits on the button's own object and is set as its graphic, so the sprite passed
    /// here is what Status reports.
    /// </summary>
    static Button NewButton(string name, Sprite sprite)
    {
        GameObject gameObject = new GameObject(name);
        Button button = gameObject.AddComponent<Button>();
        button.image = gameObject.AddComponent<Image>();
        button.image.sprite = sprite;
        gameObject.AddComponent<Animator>();
        return button;
    }
}
