/*
 * Checks NPC deaths, the kill, car, ramp and bridge challenges, and the number-series hacking
 * puzzle, all through scenes built with World and stepped with Host.Frame or World.Run. Challenge
 * builds the card hierarchy a challenge script expects, and Left reads the count back out of its
 * label. PaysOnce drives any challenge to completion and checks the payout both in memory and
 * after reloading the save. Npcs and Kill create and kill AI characters, and Puzzle and Answer set
 * up and play the hacking groups. Statics on MissionSystemHandler and KillingPeopleWithAchiement
 * carry state between calls, so the tests set them before acting.
 */
using System;
using System.Linq;
using Invector;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 11-17: deaths, the challenges and the hacking puzzle.
public class ChallengeTests
{
    // The challenge panel: card / (done marker, panel / (status / (label, other), holder / script)).
    static T Challenge<T>(out Text label, out GameObject done, Action<T> set = null) where T : Component, new()
    {
        // The hierarchy order matters: the label comes first under Status, the sibling "Other"
        // after it, and the script sits two levels below Panel, so the challenge reaches its UI by
        // position rather than by reference.
        GameObject card = World.Obj("Card");
        done = World.Obj("Done", card, active: false);
        GameObject panel = World.Obj("Panel", card), status = World.Obj("Status", panel);
        label = World.Label(status);
        World.Obj("Other", status);
        return World.Add<T>(World.Obj("Challenge", World.Obj("Holder", panel)), set ?? (c => { }));
    }

    /// <summary>
    /// Takes the text after the first colon as the count, e.g. "Cars : 4" splits into "Cars " and "
    /// 4", and int.Parse accepts the leading space, giving 4; a label without a colon throws.
    /// </summary>
    static int Left(Text label) => int.Parse(label.text.Split(':')[1]);

    // Drives the challenge until it switches itself off: 50 gold, paid once and saved.
    static void PaysOnce(PlayfabFacebookAuthExample data, Component challenge, Action progress)
    {
        // The 30-step cap keeps a challenge that never finishes from looping forever; it then
        // fails the assertion below instead.
        for (int i = 0; i < 30 && challenge.gameObject.activeSelf; i++)
        {
            progress();
            Host.Frame();
        }
        // A short extra run lets any delayed payout or save settle before the checks.
        World.Run(0.1f);
        Assert.False(challenge.gameObject.activeSelf);
        Assert.Equal(50, data.gold);
        // Reloading from World.save shows the 50 gold was written out, not just held in memory.
        Assert.Equal(50, World.New("none", World.save).gold);
    }

    /// <summary>
    /// Each NPC gets the health component first, so NPCdied is added to an object that already has
    /// it, and the zombie flag is passed through.
    /// </summary>
    static GameObject[] Npcs(int count, bool zombie = false) => Enumerable.Range(0, count).Select(i =>
    {
        GameObject npc = World.Obj("NPC");
        npc.AddComponent<v_AIController>();
        World.Add<NPCdied>(npc, n => n.zombie = zombie);
        return npc;
    }).ToArray();

    static void Kill(GameObject[] npcs)
    {
        foreach (GameObject npc in npcs)
            npc.GetComponent<v_AIController>().currentHealth = 0;
        // Runs a little past three seconds, the delay after which a dead NPC is counted, as the
        // next test shows.
        World.Run(3.1f);
    }

    [Fact]
    public void DeadNpcCountsAKillDropsItsRewardAndGoesAfterThreeSeconds()
    {
        PlayfabFacebookAuthExample data = World.New();
        new GameObject("AI").AddComponent<AIContoller>().currentHumans = 5;
        GameObject bar = World.Obj("Bar", active: false), reward = World.Obj("Reward"), npc = World.Obj("NPC");
        npc.transform.position = new Vector3(3, 2, 4);
        v_AIController health = npc.AddComponent<v_AIController>();
        World.Add<NPCdied>(npc, n => { n.HealthBar = bar; n.Reward = reward; });
        health.currentHealth = 50;
        Host.Frame();
        Assert.True(bar.activeSelf);
        health.currentHealth = 0;
        // At 2.9 seconds the death is not yet counted; another 0.2 takes it to 3.1 and the count
        // appears.
        World.Run(2.9f);
        Assert.False(data.playerstats.ContainsKey("peoplekilled"));
        World.Run(0.2f);
        // The kill is stored as a string, and the manager's human count drops from the 5 set above
        // to 4.
        Assert.Equal(("1", 4), (data.playerstats["peoplekilled"], AIContoller.manager.currentHumans));
        Vector3 at = GameObject.Find("Reward(Clone)").transform.position;
        // The reward keeps the NPC's x and z, 3 and 4, but is placed at y -0.5 instead of 2.
        Assert.Equal((3f, -0.5f, 4f), (at.x, at.y, at.z));
        // Unity's bool conversion is false for a destroyed object, so this checks the NPC itself
        // is gone.
        Assert.False(npc);
    }

    [Fact]
    public void ZombieDeathsCountApartAndLowerTheWeaponChallengeOnlyWhileFlagged()
    {
        PlayfabFacebookAuthExample data = World.New();
        new GameObject("AI").AddComponent<AIContoller>();
        KillingPeopleWithAchiement.KillPeople = 10;
        // The zombie dies while the weapon flag is still off; only the two later kills, made with
        // the flag on, take KillPeople from 10 to 8.
        Kill(Npcs(1, zombie: true));
        KillingPeopleWithAchiement.killpeoplewithweapon = true;
        Kill(Npcs(2));
        Assert.Equal(("1", "2", 8), (data.playerstats["zombieskilled"], data.playerstats["peoplekilled"], KillingPeopleWithAchiement.KillPeople));
    }

    [Fact]
    public void DestroyCarsChallengeShowsTheCarsLeftAndPaysOnce()
    {
        PlayfabFacebookAuthExample data = World.New();
        LoadData counters = new LoadData();
        DestroyCarsAchivement challenge = Challenge<DestroyCarsAchivement>(out Text label, out _);
        Host.Frame();
        int left = Left(label);
        // The target is read from the label and only its range is fixed.
        Assert.InRange(left, 3, 5);
        counters.OnAddCarDestroyed();
        counters.OnAddKills();
        Host.Frame();
        // Only the car counter moves the label down by one; the kill added alongside it leaves it
        // unchanged.
        Assert.Equal(left - 1, Left(label));
        PaysOnce(data, challenge, counters.OnAddCarDestroyed);
    }

    [Fact]
    public void KillPeopleChallengeCountsDownAndShowsItsMarker()
    {
        PlayfabFacebookAuthExample data = World.New();
        LoadData counters = new LoadData();
        KillingPeopleAchiement challenge = Challenge<KillingPeopleAchiement>(out Text label, out GameObject done);
        Host.Frame();
        // The starting kill target shown falls between 10 and 19.
        Assert.InRange(Left(label), 10, 19);
        PaysOnce(data, challenge, counters.OnAddKills);
        Assert.True(done.activeSelf);
    }

    [Fact]
    public void WeaponChallengeCountsOnlyKillsWithTheNamedWeapon()
    {
        PlayfabFacebookAuthExample data = World.New();
        new GameObject("AI").AddComponent<AIContoller>();
        GameObject player = World.Obj("vThirdPersonShooter Instance");
        vShooterManager shooter = player.AddComponent<vShooterManager>();
        player.AddComponent<vMeleeManager>();
        vShooterWeapon ak = World.Obj("AK").AddComponent<vShooterWeapon>(), pistol = World.Obj("Pistol").AddComponent<vShooterWeapon>();
        ak.weaponName = "AK";
        pistol.weaponName = "Pistol";
        KillingPeopleWithAchiement challenge = Challenge<KillingPeopleWithAchiement>(out Text label, out GameObject done, c => c.WeaponName = "AK");
        // Read before any frame runs, so it is the target the challenge shows at creation.
        int target = Left(label);
        Assert.StartsWith("Kills(AK) : ", label.text);
        shooter.rWeapon = ak;
        Host.Frame();
        // Switching to another weapon of the same kind stops the count.
        shooter.rWeapon = pistol;
        Host.Frame();
        // Two kills with the pistol equipped leave the static counter at its starting target.
        Kill(Npcs(2));
        Assert.Equal(target, KillingPeopleWithAchiement.KillPeople);
        shooter.rWeapon = ak;
        Host.Frame();
        // Nineteen kills with the AK reach the marker and the 50-gold reward.
        Kill(Npcs(19));
        Assert.True(done.activeSelf);
        Assert.Equal(50, data.gold);
    }

    // A challenge on a counter that other scripts raise: its label, then 50 gold once and the marker.
    static void CounterPaysOnce<T>(string label, Action progress) where T : Component, new()
    {
        PlayfabFacebookAuthExample data = World.New();
        T challenge = Challenge<T>(out Text text, out GameObject done);
        Host.Frame();
        Assert.StartsWith(label, text.text);
        PaysOnce(data, challenge, progress);
        Assert.True(done.activeSelf);
    }

    [Fact]
    public void RampJumpChallengePaysOnce() => CounterPaysOnce<JumpCarAcheivemnet>("Jump from Ramp : ", () => JumpCarAcheivemnet.jumped++);

    [Fact]
    public void PlaneUnderBridgeChallengePaysOnce() => CounterPaysOnce<PassPlaneUnderBridge>("Pass Plane Under the Bridge : ", () => PassPlaneUnderBridge.passedbridge++);

    // The hacking panel: four question groups (answer field, then three numbers), the first shown.
    static HackingMissionHandler[] Puzzle(out GameObject panel, out GameObject missionSystem)
    {
        // The panel and the mission system start inactive so that showing the panel below triggers
        // its handlers as in play.
        GameObject hacking = panel = World.Obj("Hacking", active: false), mission = missionSystem = World.Obj("Mission System", active: false);
        GameObject[] groups = Enumerable.Range(0, 4).Select(i => World.Obj("Group " + i, hacking, i == 0)).ToArray();
        Button finish = World.Obj("Finish", hacking).AddComponent<Button>();
        Text attempts = World.Label(hacking, "Attempts");
        HackingMissionHandler[] handlers = groups.Select(g =>
        {
            // Each group is built while inactive, so its children exist before the handler is
            // added; only group 0 is then left shown.
            g.SetActive(false);
            World.Obj("Answer", g).AddComponent<InputField>();
            for (int i = 1; i <= 3; i++)
                World.Label(g, "Number " + i);
            g.SetActive(g == groups[0]);
            // All four handlers share the same groups, finish button, mission system, attempts
            // label and parent.
            return World.Add<HackingMissionHandler>(g, h => { h.questionsgroups = groups; h.FinishButton = finish; h.MSHGO = mission; h.AttemptsText = attempts.gameObject; h.MyParent = hacking; });
        }).ToArray();
        // As the intro's skip sets them before it shows the puzzle.
        MissionSystemHandler.HackingCounter = MissionSystemHandler.HackingWriteAnswers = 0;
        MissionSystemHandler.RemainingChances = 3;
        hacking.SetActive(true);
        Host.Frame();
        return handlers;
    }

    // Answers the shown group: the next number of its series, or a wrong one.
    static void Answer(HackingMissionHandler[] handlers, bool right = true)
    {
        HackingMissionHandler h = handlers.First(x => x.gameObject.activeSelf);
        // Reads the number labels in the order child 3, 2, 1. With n = {2, 4, 6} the steps are
        // equal, so next = 6 + 2 = 8; with n = {2, 6, 18} they differ, so next = 18 * 18 / 6 = 54,
        // by integer division.
        int[] n = Enumerable.Range(1, 3).Select(i => int.Parse(h.transform.GetChild(4 - i).GetComponent<Text>().text)).ToArray();
        int next = n[1] - n[0] == n[2] - n[1] ? n[2] + n[2] - n[1] : n[2] * n[2] / n[1];
        // A wrong answer is the right one plus one.
        h.transform.GetChild(0).GetComponent<InputField>().text = (next + (right ? 0 : 1)).ToString();
        h.CheckAnswer();
        Host.Frame();
    }

    [Fact]
    public void HackingPuzzleSolvedOpensTheNextLevel()
    {
        World.New();
        HackingMissionHandler[] handlers = Puzzle(out GameObject panel, out GameObject missionSystem);
        for (int i = 0; i < 4; i++)
        {
            // The finish button stays off until all four groups are answered.
            Assert.False(handlers[3].FinishButton.interactable);
            Answer(handlers);
        }
        Assert.True(handlers[3].FinishButton.interactable);
        handlers[3].GoSignIn();
        // A solved puzzle moves currentlevel from 0 to 1 and swaps the panel for the mission
        // system.
        Assert.Equal(1, MissionSystemHandler.currentlevel);
        Assert.True(missionSystem.activeSelf);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void HackingPuzzleWithAWrongAnswerCostsAnAttemptAndNoneLeftGoesBack()
    {
        World.New();
        HackingMissionHandler[] handlers = Puzzle(out GameObject panel, out GameObject missionSystem);
        Answer(handlers, right: false);
        for (int i = 0; i < 3; i++)
            Answer(handlers);
        handlers[3].GoSignIn();
        // One wrong answer takes the three chances down to two, even though the other three
        // answers were right.
        Assert.Equal("Attempts Remain : 2", handlers[0].AttemptsText.GetComponent<Text>().text);
        Assert.Equal(new[] { true, false, false, false }, handlers.Select(h => h.gameObject.activeSelf));
        // The failed run resets both counters and leaves the level at 0, with only the first group
        // shown again.
        Assert.Equal((0, 0, 0), (MissionSystemHandler.HackingCounter, MissionSystemHandler.HackingWriteAnswers, MissionSystemHandler.currentlevel));
        MissionSystemHandler.RemainingChances = 0;
        // With no chances left, finishing returns to the mission system without raising the level.
        handlers[0].GoSignIn();
        Assert.Equal(0, MissionSystemHandler.currentlevel);
        Assert.True(missionSystem.activeSelf);
        Assert.False(panel.activeSelf);
    }
}
