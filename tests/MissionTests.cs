/*
 * Checks the mission flow: the mission start handing its level to the intro, the intro video and
 * its skips, the typed mission text, level completion and the mode menu. Intro builds one shared
 * city fixture of camera, player, inventory and an inactive VideoPlayerHandler with 19 two-second
 * clips and level points. Most tests set the static MissionSystemHandler fields first and then
 * activate an object, since the handlers act as they are switched on. Results are read from object
 * states, the active scene and the saved player stats.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// Jobs 18-22: the mission start, intro, text, completion and the mode menu.
public class MissionTests
{
    // The city's mission objects: camera, player, inventory and the intro player, switched off.
    static VideoPlayerHandler Intro(out GameObject player)
    {
        World.Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        new GameObject("AI").AddComponent<AIContoller>();
        GameObject p = player = World.Obj("vThirdPersonShooter Instance", tag: "Player");
        p.AddComponent<Animator>();
        p.AddComponent<vLockOnShooter>();
        p.AddComponent<CreateAI>();
        // The inventory script starts disabled, so the story test can see the finished intro turn
        // it back on.
        p.AddComponent<InventoryButtonsActivator>().enabled = false;
        World.Obj("Inventory", tag: "Inventory");
        GameObject intro = World.Obj("Intro", active: false);
        intro.AddComponent<VideoPlayer>();
        intro.AddComponent<AudioSource>();
        return World.Add<VideoPlayerHandler>(intro, v =>
        {
            // Nineteen clips, each two seconds long, with one level point per clip, all points
            // hidden at first.
            v.videoclips = Enumerable.Range(0, 19).Select(i => new VideoClip { length = 2 }).ToArray();
            v.levelsPoints = Enumerable.Range(0, 19).Select(i => World.Obj("Point " + i, active: false)).ToArray();
            v.ObjDeactivate = new[] { World.Obj("Controls") };
            v.player = p;
            v.LevelsParent = World.Obj("Levels");
            v.Missions_Text = World.Obj("Mission Text");
            v.Achievements = World.Obj("Achievements", active: false);
            v.LoadingScene = World.Obj("Loading", active: false);
            v.HackingQuestions = World.Obj("Hacking", active: false);
        });
    }

    [Fact]
    public void MissionStartPlaysTheIntroOfTheCurrentLevel()
    {
        World.New();
        MissionSystemHandler.levelsystem = true;
        MissionSystemHandler.currentlevel = 3;
        VideoPlayerHandler intro = Intro(out _);
        MissionSystemHandler missions = World.Add<MissionSystemHandler>(World.Obj("Missions", active: false), m => m.VideoPlayer = intro.gameObject);
        // Switching the handler on is enough: it passes level 3 to the intro as its clip number,
        // shows the intro and hides itself.
        missions.gameObject.SetActive(true);
        Assert.Equal(3, intro.clipnumber);
        Assert.True(intro.gameObject.activeSelf);
        Assert.False(missions.gameObject.activeSelf);
    }

    [Fact]
    public void StoryIntroPlaysWithControlsOffThenShowsTheLevelPoint()
    {
        PlayfabFacebookAuthExample data = World.New();
        MissionSystemHandler.levelsystem = true;
        MissionSystemHandler.currentlevel = 3;
        VideoPlayerHandler intro = Intro(out GameObject player);
        World.Obj("Enemy", tag: "Enemy");
        World.Obj("Traffic", tag: "Vehicle").AddComponent<AIVehicle>();
        // The traffic car and the enemy are removed during the intro; only the vehicle with Player
        // status stays.
        World.Obj("Own", tag: "Vehicle").AddComponent<AIVehicle>().vehicleStatus = VehicleStatus.Player;
        intro.clipnumber = 3;
        intro.gameObject.SetActive(true);
        Host.Frame();
        Assert.True(intro.GetComponent<VideoPlayer>().isPlaying);
        Assert.Same(intro.videoclips[3], intro.GetComponent<VideoPlayer>().clip);
        Assert.False(player.GetComponent<vLockOnShooter>().enabled || player.GetComponent<CreateAI>().enabled);
        Assert.Equal(new[] { "Own" }, GameObject.FindGameObjectsWithTag("Vehicle").Concat(GameObject.FindGameObjectsWithTag("Enemy")).Select(g => g.name));
        // GameObject.Find returns only active objects, so this shows the controls were hidden.
        Assert.False(GameObject.Find("Controls"));
        // Runs just past the two-second clip, after which the level point and controls return.
        World.Run(2.1f);
        Assert.False(intro.gameObject.activeSelf);
        Assert.True(intro.levelsPoints[3].activeSelf && GameObject.Find("Controls"));
        Assert.True(player.GetComponent<vLockOnShooter>().enabled && player.GetComponent<InventoryButtonsActivator>().enabled);
        // The level reached is saved as highlevel "3" and read back from the save.
        Assert.Equal("3", World.New(folder: World.save).playerstats["highlevel"]);
    }

    [Fact]
    public void FreeModeShowsTheAchievementsAndHidesTheLevels()
    {
        World.New();
        VideoPlayerHandler intro = Intro(out _);
        // Without the level system turned on, showing the intro opens the achievements and hides
        // the levels, the mission text and the intro itself.
        intro.gameObject.SetActive(true);
        Assert.True(intro.Achievements.activeSelf);
        Assert.False(intro.LevelsParent.activeSelf || intro.Missions_Text.activeSelf || intro.gameObject.activeSelf);
    }

    [Fact]
    public void SkipLevelsGoOnAtOnce_LevelFourOpensThePuzzle_HighLevelOnlyRises()
    {
        PlayfabFacebookAuthExample data = World.New();
        MissionSystemHandler.levelsystem = true;
        MissionSystemHandler.currentlevel = 12;
        VideoPlayerHandler intro = Intro(out _);
        intro.gameObject.SetActive(true);
        // Level 12 moves straight on to 13, loads "Fantasy City" and saves 13 as the high level.
        Assert.Equal((13, "Fantasy City", "13"), (MissionSystemHandler.currentlevel, SceneManager.GetActiveScene().name, data.playerstats["highlevel"]));
        Assert.True(intro.LoadingScene.activeSelf);

        MissionSystemHandler.currentlevel = 4;
        MissionSystemHandler.HackingCounter = 2;
        intro.gameObject.SetActive(true);
        // Skipping on level 4 opens the hacking puzzle instead of the level point, with the
        // counter reset to 0 and three chances.
        intro.OnClickSkip();
        Assert.True(intro.HackingQuestions.activeSelf);
        Assert.False(intro.levelsPoints[4].activeSelf);
        Assert.Equal((0, 3), (MissionSystemHandler.HackingCounter, MissionSystemHandler.RemainingChances));
        // Level 4 is below the saved 13, so the high level is not lowered.
        Assert.Equal("13", data.playerstats["highlevel"]);
    }

    [Fact]
    public void MissionTextTypesOutTwoSecondsLater()
    {
        World.New();
        MissionSystemHandler.currentlevel = 1;
        GameObject board = World.Obj("Mission Text", active: false);
        Text text = board.AddComponent<Text>();
        board.AddComponent<TypeOutScript>();
        // With currentlevel 1 the second line, "Steal a car", is the one typed.
        World.Add<MissionTextHandler>(board, m => m.mission_text = new[] { "Meet Tony", "Steal a car" });
        board.SetActive(true);
        World.Run(1.9f);
        // Nothing is typed at 1.9 seconds; by 2.3 seconds the full line is shown.
        Assert.Equal("", text.text);
        World.Run(0.4f);
        Assert.Equal("Steal a car", text.text);
    }

    [Fact]
    public void LevelCompletesOnceEnemiesAndTurretsAreGone()
    {
        World.New();
        GameObject enemies = World.Obj("Enemies"), enemy = World.Obj("Enemy", enemies), done = World.Obj("Complete", active: false);
        World.Add<MissionsCompleted>(World.Obj("Check"), m => { m.enemeies = enemies; m.turruts = World.Obj("Turrets"); m.levelsComplete = done; });
        Host.Frame();
        Assert.False(done.activeSelf);
        // Object.Destroy takes effect only at the end of a frame, so two frames are run before the
        // check.
        Object.Destroy(enemy);
        Host.Frame();
        Host.Frame();
        Assert.True(done.activeSelf);
    }

    [Fact]
    public void ModeMenuCyclesSelectsAndLoads()
    {
        PlayfabFacebookAuthExample data = World.New();
        SceneManager.LoadScene("Main Menu");
        ModesButtonHandler modes = World.Add<ModesButtonHandler>(World.Obj("Modes"), m => m.btns = new[] { World.Obj("Story"), World.Obj("Free"), World.Obj("Tutorial") });
        // Left from the first button wraps to the last, and right from there wraps back to the
        // first.
        modes.OnClickArrowLeft();
        Assert.Equal(new[] { false, false, true }, modes.btns.Select(b => b.activeSelf));
        modes.OnClickArrowRight();
        Assert.Equal(new[] { true, false, false }, modes.btns.Select(b => b.activeSelf));
        modes.OnSelectMode(true);
        Assert.True(MissionSystemHandler.levelsystem);
        modes.OnLoadScene(1);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        modes.OnSelectStoryMode();
        // With no saved high level, story mode stores "0" and loads "Main City".
        Assert.Equal(("0", "Main City"), (data.playerstats["highlevel"], SceneManager.GetActiveScene().name));
    }

    /// <summary>
    /// The saved high level picks the story scene: 12 and 15 give "Main City", 13 "Fantasy City",
    /// 17 and 19 "Final Fight".
    /// </summary>
    [Theory]
    [InlineData("12", "Main City")]
    [InlineData("13", "Fantasy City")]
    [InlineData("15", "Main City")]
    [InlineData("17", "Final Fight")]
    [InlineData("19", "Final Fight")]
    public void StoryModeLoadsTheSceneOfTheSavedLevel(string highlevel, string scene)
    {
        PlayfabFacebookAuthExample data = World.New();
        data.playerstats["highlevel"] = highlevel;
        World.Add<ModesButtonHandler>(World.Obj("Modes"), m => { }).OnSelectStoryMode();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.True(MissionSystemHandler.levelsystem);
    }
}
