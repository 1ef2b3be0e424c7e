// The jobs of scene Demo1 as a player drives them: typed commands into the host, its printed status
// and reports out. Each run is a fresh start of the program, since the engine's state is static.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Most tests run the program as a child process; the last one runs it in this process so it can
/// change a static first.
/// </summary>
public class Demo1Tests
{
    /// <summary>
    /// Clicks start and waits 10 seconds, past the countdown, so the fight is live. It fills
    /// steps[0] (together with the loading output) and steps[1], so the next command's output is
    /// steps[2].
    /// </summary>
    const string Start = "click btnStartPress\nwait 10\n";

    /// <summary>
    /// Runs the program on the commands; what each command printed, its status line last (the
    /// first entry also holds what loading printed).
    /// </summary>
    static List<string> Play(string commands)
    {
        // Starts the built program's own assembly under the dotnet host, with its input and output
        // redirected.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Demo1).Assembly.Location)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process game = Process.Start(start);
        // Sends all commands at once. Closing the input makes ReadLine return null, so Run ends
        // after the last command.
        game.StandardInput.Write(commands);
        game.StandardInput.Close();
        // Reads all output before waiting, so a full output pipe cannot stall the child while the
        // test waits on it.
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        // An exception in the game ends the child with another exit code, which fails the test
        // here.
        Assert.Equal(0, game.ExitCode);
        return Steps(output);
    }

    /// <summary>
    /// Splits the output into one entry per status line, each ending with that line. Lines with no
    /// status of their own, such as "cannot read", join the next entry. What follows the last
    /// status, often just a newline, becomes a final entry, so there is one more entry than status
    /// lines.
    /// </summary>
    static List<string> Steps(string output)
    {
        List<string> steps = new List<string>();
        string step = string.Empty;
        foreach (string line in output.Split('\n'))
        {
            step += line + "\n";
            if (line.StartsWith("Player "))
            {
                steps.Add(step);
                step = string.Empty;
            }
        }
        steps.Add(step);
        return steps;
    }

    /// <summary>
    /// Reads the enemy's x from the status, e.g. 262 from "Enemy 262.00,295.00".
    /// </summary>
    static float EnemyX(string step)
    {
        return float.Parse(Regex.Match(step, @"Enemy (\d+\.\d+),").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void StartCountsDownThenUnfreezes()
    {
        // Entry [0] is loading plus a D press while frozen, and [1] is the start click with the
        // menu still at 1. Entries [2]-[6] are the waits through the 3, 2, 1 countdown to FIGHT,
        // and [7] shows the controller turned on. In [8] the same D press now moves the player
        // from 250 to 245.
        List<string> steps = Play("key D 1\nclick btnStartPress\nwait 1\nwait 4\nwait 1.2\nwait 1.2\nwait 1.2\nwait 1\nkey D 1\n");
        foreach (string report in new[] { "fb init", "fb activate", "ads init", "startSDK gamecock" })
        {
            Assert.Contains(report, steps[0]);
        }
        Assert.Contains("Player 250.00,295.00", steps[0]);
        Assert.Contains("menu 1.00", steps[1]);
        Assert.Contains("menu 0.00", steps[2]);
        Assert.Contains("text 3 ", steps[3]);
        Assert.Contains("text 2 ", steps[4]);
        Assert.Contains("text 1 ", steps[5]);
        Assert.Contains("text FIGHT | menu 0.00 gameOver 0.00 Victory 0.00 controller off", steps[6]);
        Assert.Contains("controller on", steps[7]);
        Assert.Contains("Player 245.00,295.00 fightIdle", steps[8]);
    }

    [Fact]
    public void MovesAreClampedToTheArena()
    {
        // After Start, holding A for 5 seconds stops at x 266, W at z 288, S at z 302, and D
        // brings the player back to x 245.
        List<string> steps = Play(Start + "key A 5\nkey W 3\nkey S 4\nkey D 5\n");
        Assert.Contains("Player 266.00,295.00 fightIdle", steps[2]);
        Assert.Contains("Player 266.00,288.00 fightIdle", steps[3]);
        Assert.Contains("Player 266.00,302.00 fightIdle", steps[4]);
        Assert.Contains("Player 245.00,302.00 fightIdle", steps[5]);
    }

    [Fact]
    public void AttackOnlyOnceUnfrozen()
    {
        // The first J press comes before the start click and is ignored; steps[3] is the J press
        // after Start.
        List<string> steps = Play("key J 0.1\n" + Start + "key J 0.1\n");
        Assert.DoesNotContain("sound Kich", steps[0]);
        Assert.Contains("Player 250.00,295.00 fightIdle", steps[0]);
        Assert.Contains("sound Kich", steps[3]);
        Assert.Contains("Player 250.00,295.00 attack ", steps[3]);
    }

    [Fact]
    public void EnemyChasesThenStopsAndAttacks()
    {
        // Waiting before the start keeps the enemy at 262. By the end of Start's wait it is
        // running toward the player, then it stops just above 252 and attacks during the last 4
        // seconds.
        List<string> steps = Play("wait 2\n" + Start + "wait 3\nwait 4\n");
        Assert.Equal(262, EnemyX(steps[0]));
        Assert.Contains("run", steps[2]);
        Assert.InRange(EnemyX(steps[2]), 252.1f, 261.9f);
        Assert.InRange(EnemyX(steps[3]), 251.9f, 252.01f);
        Assert.Contains("sound Kich", steps[4]);
        Assert.Matches("Enemy [^ ]+ attack hp", steps[4]);
    }

    [Fact]
    public void PlayerHitDownToGameOver()
    {
        // One enemy kick to the player's head, then a second of waiting, so each hit fills two
        // steps.
        string hit = "touch Enemy/Left_Leg Player/Head\nwait 1\n";
        List<string> steps = Play(Start + "touch Enemy/Left_Leg Player/Head\nwait 1\ntouch Enemy/Right_Leg Player/Body\nwait 3\n" + hit + hit + hit + hit);
        Assert.Contains("sound Hit", steps[2]);
        Assert.Contains("Player 250.00,295.00 hitRight(Idle)", steps[2]);
        Assert.Contains("Player 250.00,295.00 hit(Idle)", steps[4]);
        Assert.Contains("fightIdle hp 0.70", steps[5]);
        // Steps 2-5 are the first head and body hits and their waits, which leave 0.70. The four
        // repeated hits fill steps 6-13, so the last touch is steps[12] and its wait is steps[13].
        string death = steps[12];
        Assert.DoesNotContain("game_over", steps[10]);
        // The death step must report the hit, the crow, the ad and the event, in this order.
        Assert.Matches("sound Hit\nsound Gagay\nad rewardedVideo\nevent game_over\n", death);
        Assert.Contains("attack/death hp", death);
        Assert.Contains("crowing hp 1.00", death);
        Assert.Contains("gameOver 1.00 Victory 0.00 controller off", steps[13]);
    }

    [Fact]
    public void EnemyHitDownToVictory()
    {
        // Each repeat waits a second before the next head kick, so the hits land on even steps.
        string hit = "wait 1\ntouch Player/Left_Leg Enemy/Head\n";
        // Hits land on steps 2, 4, 6, 8, 10 and 12, and the sixth ends the fight. In each hit step
        // the enemy's health still shows the value from before that step's hit.
        List<string> steps = Play(Start + "touch Player/Left_Leg Enemy/Head\nwait 1\ntouch Player/Right_Leg Enemy/Head\nwait 1\ntouch Player/Left_Leg Enemy/Body\n" + hit + hit + hit + "wait 1\n");
        Assert.Contains("sound Hit", steps[2]);
        Assert.Contains("hitLeft(Idle) hp 1.00", steps[2]);
        Assert.Contains("hitRight(Idle) hp 0.80", steps[4]);
        Assert.Contains("hit(Idle) hp 0.60", steps[6]);
        Assert.DoesNotContain("game_win", steps[10]);
        Assert.Matches("sound Hit\nsound Gagay\nad rewardedVideo\nevent game_win\n", steps[12]);
        Assert.Contains("crowing hp 1.00 | Enemy", steps[12]);
        Assert.Contains("gameOver 0.00 Victory 1.00 controller off", steps[13]);
    }

    [Fact]
    public void SoundButtonToggles()
    {
        // Sound is switched off before the start, so the J press at steps[3] is silent. The second
        // click turns sound on for the press at steps[5], and the third turns it off again.
        List<string> steps = Play("click SwitchSound\n" + Start + "key J 0.1\nclick SwitchSound\nkey J 0.1\nclick SwitchSound\n");
        Assert.EndsWith("| sound SoundOff\n", steps[0]);
        Assert.DoesNotContain("sound Kich", steps[3]);
        Assert.EndsWith("| sound SoundOn\n", steps[4]);
        Assert.Contains("sound Kich", steps[5]);
        Assert.EndsWith("| sound SoundOff\n", steps[6]);
    }

    [Fact]
    public void RateAndMoreOpenTheStore()
    {
        // Both buttons open a store page: Rate5Sao uses the scene's url, and MoreGame a different
        // app id.
        List<string> steps = Play("click Rate5Sao\nclick MoreGame\n");
        Assert.Contains("open https://play.google.com/store/apps/details?id=gamecock\n", steps[0]);
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.", steps[1]);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // QuitGame sets the quitting flag, so no status follows and the MoreGame line is never
        // read. All output therefore forms one entry.
        List<string> steps = Play("click QuitGame\nclick MoreGame\n");
        Assert.Single(steps);
        Assert.DoesNotContain("open", steps[0]);
    }

    [Fact]
    public void ReplayLoadsAFreshSceneOnce()
    {
        // steps[4] is the Replay click, and its output includes the new scene's loading. Of the
        // reports seen on the first load, only fb activate appears again. The new scene starts
        // frozen: D at steps[5] leaves the player at 250, while D after the second Start, at
        // steps[8], moves it.
        List<string> steps = Play(Start + "touch Enemy/Left_Leg Player/Head\nwait 3\nclick ReplayGame\nkey D 1\n" + Start + "key D 1\n");
        Assert.Contains("hp 0.80", steps[3]);
        string replay = steps[4];
        Assert.Contains("fb activate", replay);
        foreach (string once in new[] { "fb init", "ads init", "startSDK" })
        {
            Assert.DoesNotContain(once, replay);
        }
        Assert.Contains("Player 250.00,295.00 fightIdle hp 1.00 | Enemy 262.00,295.00 fightIdle hp 1.00 | text  | menu 1.00 gameOver 0.00 Victory 0.00 controller off", replay);
        Assert.Contains("Player 250.00,295.00", steps[5]);
        Assert.Contains("Player 245.00,295.00", steps[8]);
    }

    [Fact]
    public void OnlyTheOtherFightersLegsDealDamage()
    {
        // These contacts must not hurt: a head in place of a leg, a fighter's own leg on its own
        // head or body, and a body on a head. The unknown Player/Tail part is rejected, and its
        // message joins steps[6].
        List<string> steps = Play(Start + "touch Enemy/Head Player/Body\ntouch Player/Left_Leg Player/Head\ntouch Player/Body Enemy/Head\ntouch Enemy/Right_Leg Enemy/Body\ntouch Player/Tail Player/Head\nwait 2\n");
        string output = string.Concat(steps);
        Assert.DoesNotContain("sound Hit", output);
        Assert.Contains("cannot read: touch Player/Tail Player/Head", output);
        Assert.Matches("fightIdle hp 1.00 \\| Enemy [^ ]+ \\S+ hp 1.00", steps[6]);
    }

    [Fact]
    public void HitReactionIgnoresHitsAndAttacks()
    {
        // The player attacks and is kicked on the body during the attack. The head kick at
        // steps[4], the J press at steps[5] and the body kick at steps[7] must have no effect.
        // That leaves the player at 0.90 (one hit of 10) and the enemy at 0.80 (one hit of 20).
        List<string> steps = Play(Start + "key J 0.1\ntouch Enemy/Left_Leg Player/Body\ntouch Enemy/Right_Leg Player/Head\nkey J 0.1\n"
            + "touch Player/Left_Leg Enemy/Head\ntouch Player/Right_Leg Enemy/Body\nwait 3\n");
        Assert.Contains("Player 250.00,295.00 attack/hit", steps[3]);
        Assert.DoesNotContain("sound Hit", steps[4]);
        Assert.DoesNotContain("sound Kich", steps[5]);
        Assert.Contains("attack/hit", steps[5]);
        Assert.Contains("sound Hit", steps[6]);
        Assert.DoesNotContain("sound Hit", steps[7]);
        Assert.Contains("hp 0.90 | Enemy", steps[8]);
        Assert.Contains("hp 0.80 | text", steps[8]);

        // Four head kicks 0.64 seconds (32 frames) apart must each register, with no enemy attack
        // in between.
        string hit = "touch Player/Left_Leg Enemy/Head\nwait 0.64\n";
        string output = string.Concat(Play(Start + "wait 2.5\n" + hit + hit + hit + hit));
        Assert.Equal(4, Regex.Matches(output, "sound Hit").Count);
        Assert.DoesNotContain("sound Kich", output);
    }

    [Fact]
    public void ResultScreenComesWithoutAnAd()
    {
        string hit = "touch Player/Left_Leg Enemy/Head\nwait 1\n";
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // isSupported is a static of this process, so this test calls Run directly with the
        // console captured instead of starting a child. The finally block restores both for the
        // other tests.
        Advertisement.isSupported = false;
        try
        {
            Console.SetOut(output);
            Demo1.Run(new StringReader(Start + hit + hit + hit + hit + hit));
        }
        finally
        {
            Console.SetOut(console);
            Advertisement.isSupported = true;
        }
        List<string> steps = Steps(output.ToString());
        Assert.DoesNotContain("ad ", output.ToString());
        // The fifth head kick, at steps[10], wins, and the wait after it shows the Victory panel.
        Assert.Contains("event game_win", steps[10]);
        Assert.Contains("Victory 1.00", steps[11]);
    }
}
