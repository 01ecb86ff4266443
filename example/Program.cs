// The start: does the host's part. It builds a main menu and a city in code the way their scenes
// would, runs frames, and prints the progress, which is saved beside the program for the next run.
using System;
using System.IO;
using System.Linq;
using Invector;
using Invector.CharacterController;
using Invector.ItemManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
Host.Load("Splash", "Main Menu", "Tutorial", "Main City", "Fantasy City", "Final Fight");
SceneManager.LoadScene("Main Menu");

// The main menu: the data object, the mode buttons and the profile panel.
PlayfabFacebookAuthExample data = new GameObject("Data").AddComponent<PlayfabFacebookAuthExample>();
Console.WriteLine($"Saved progress: gold {data.gold}, stats [{string.Join(", ", data.playerstats)}]");
ModesButtonHandler modes = new GameObject("Modes").AddComponent<ModesButtonHandler>();
modes.btns = new[] { Obj("Story Mode"), Obj("Free Mode"), Obj("Tutorial") };
GameObject profile = Obj("Profile", active: false);
LoadData panel = profile.AddComponent<LoadData>();
panel.id = Obj("Id", profile).AddComponent<Text>();
panel.name = Obj("Name", profile).AddComponent<Text>();
panel.gold = Obj("Gold", profile).AddComponent<Text>();
panel.profile_img = Obj("Picture", profile).AddComponent<Image>();
Host.Frame();
profile.SetActive(true);
Host.Frame();
Console.WriteLine($"Profile: id {panel.id.text}, name {panel.name.text}, gold {panel.gold.text}, picture {panel.profile_img.sprite?.rect.width}x{panel.profile_img.sprite?.rect.height}");
// The story button selects the mission mode, then story mode.
modes.OnSelectMode(true);
modes.OnSelectStoryMode();

// The city: camera, traffic manager, player, inventory, mission system, a pedestrian and a coin.
GameObject camera = Obj("Main Camera", tag: "MainCamera");
camera.AddComponent<Camera>();
new GameObject("AI").AddComponent<AIContoller>().playerCamera = camera;
GameObject player = Obj("vThirdPersonShooter Instance", tag: "Player");
player.AddComponent<vThirdPersonController>();
player.AddComponent<Rigidbody>();
player.AddComponent<CharacterController>();
player.AddComponent<Animator>();
player.AddComponent<vLockOnShooter>();
player.AddComponent<CreateAI>();
player.AddComponent<vItemManager>();
player.AddComponent<InventoryButtonsActivator>().enabled = false;
Obj("Inventory", tag: "Inventory");
GameObject intro = Obj("Intro", active: false);
VideoPlayerHandler video = intro.AddComponent<VideoPlayerHandler>();
intro.AddComponent<VideoPlayer>();
intro.AddComponent<AudioSource>();
video.videoclips = Enumerable.Range(0, 19).Select(i => new VideoClip { length = 2 }).ToArray();
video.levelsPoints = Enumerable.Range(0, 19).Select(i => Obj("Level Point " + i, active: false)).ToArray();
video.ObjDeactivate = new[] { Obj("Controls") };
video.player = player;
video.LevelsParent = Obj("Levels");
video.Missions_Text = Obj("Mission Text");
video.LoadingScene = Obj("Loading", active: false);
video.HackingQuestions = Obj("Hacking", active: false);
GameObject missions = Obj("Mission System", active: false);
MissionSystemHandler missionSystem = missions.AddComponent<MissionSystemHandler>();
missionSystem.VideoPlayer = intro;
missionSystem.Player = player;
GameObject coin = Obj("Coin");
coin.transform.position = new Vector3(0, -100, 0);
coin.AddComponent<OnCollectCurrency>();
GameObject pedestrian = Obj("Pedestrian");
pedestrian.transform.position = new Vector3(4, 0, 6);
pedestrian.AddComponent<v_AIController>();
pedestrian.AddComponent<NPCdied>().Reward = coin;

missions.SetActive(true);
Console.WriteLine($"Mission {MissionSystemHandler.currentlevel}: intro playing {intro.GetComponent<VideoPlayer>().isPlaying}");
Run(2.5f);
Console.WriteLine($"Intro over: level point {MissionSystemHandler.currentlevel} shown {video.levelsPoints[MissionSystemHandler.currentlevel].activeSelf}");
pedestrian.GetComponent<v_AIController>().currentHealth = 0;
Run(3.5f);
GameObject reward = GameObject.Find("Coin(Clone)");
Console.WriteLine($"Pedestrian killed: reward at {reward.transform.position}");
reward.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
Host.Frame();
Console.WriteLine($"Gold {data.gold}, stats [{string.Join(", ", data.playerstats)}], mission level {MissionSystemHandler.currentlevel}, scene {SceneManager.GetActiveScene().name}");

static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
{
    GameObject g = new GameObject(name) { tag = tag };
    g.transform.SetParent(parent?.transform);
    g.SetActive(active);
    return g;
}

static void Run(float seconds)
{
    for (float t = 0; t < seconds; t += 0.02f)
        Host.Frame();
}
