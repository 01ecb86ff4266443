/*
 * Plays a level's cutscene on the attached VideoPlayer, or skips it, and then hands control back
 * to gameplay or to the next scene. When enabled with no level system, it hides itself. Otherwise
 * some levels go straight to OnClickSkip, and the rest clear enemies and AI vehicles, turn off the
 * player's vLockOnShooter and CreateAI, and play clip `clipnumber`. A coroutine calls OnClickSkip
 * when the clip ends, and a skip button can call it sooner. OnClickSkip records the highest level
 * reached in `data.playerstats` and deactivates the object, which runs OnDisable to restore the
 * hidden objects, the AI counters and the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class VideoPlayerHandler : MonoBehaviour
{
    /// <summary>
    /// Holds the `playerstats` dictionary and save calls that OnClickSkip uses to record the
    /// highest level.
    /// </summary>
    private PlayfabFacebookAuthExample data;
    public GameObject HackingQuestions;
    public GameObject LoadingScene;
    public GameObject Achievements;
    public VideoClip[] videoclips;
    public int clipnumber;
    public GameObject[] levelsPoints;
    public GameObject[] ObjDeactivate;
    public GameObject player;
    public GameObject LevelsParent;
    public GameObject Missions_Text;
    GameObject inventory;
    LoadData ld;
    void OnEnable()
    {
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        // These stay hidden while the component is active, and OnDisable shows them again except
        // on level 4.
        for (int i = 0; i < ObjDeactivate.Length; i++)
        {
            ObjDeactivate[i].SetActive(false);
        }
        if (!MissionSystemHandler.levelsystem)
        {
            // Called directly so the inventory reference is cached before OnDisable runs and
            // re-toggles it.
            Update();
            LevelsParent.SetActive(false);
            // Deactivating here runs OnDisable at once, before the lines below hide the mission
            // text.
            gameObject.SetActive(false);
            Missions_Text.SetActive(false);
            if (Achievements)
                Achievements.SetActive(true);
        }
        else
        {
            if (Achievements)
                Achievements.SetActive(false);
            // These levels have no cutscene and finish immediately; for example, level 12 loads
            // "Fantasy City" at once.
            switch (MissionSystemHandler.currentlevel)
            {
                case 1:
                    OnClickSkip();
                    break;
                case 7:
                    OnClickSkip();
                    break;
                case 8:
                    OnClickSkip();
                    break;
                case 9:
                    OnClickSkip();
                    break;
                case 12:
                    OnClickSkip();
                    break;
                case 13:
                    OnClickSkip();
                    break;
                case 15:
                    OnClickSkip();
                    break;
                case 17:
                    OnClickSkip();
                    break;
                default:
                    // Keeps the screen awake during playback, and OnDisable restores the system
                    // setting.
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    player.GetComponent<vLockOnShooter>().enabled = false;
                    player.GetComponent<CreateAI>().enabled = false;
                    DestroyAllObjects();
                    // `clipnumber` must be a valid index into `videoclips`.
                    GetComponent<VideoPlayer>().clip = videoclips[clipnumber];
                    GetComponent<VideoPlayer>().SetTargetAudioSource(0, GetComponent<AudioSource>());
                    GetComponent<VideoPlayer>().Play();
                    // The clip length in seconds becomes the timer. If skip is pressed first,
                    // deactivating the object stops this coroutine, so OnClickSkip does not run
                    // twice.
                    StartCoroutine(wait((float)videoclips[clipnumber].length));
                    if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>())
                        GetComponent<VideoPlayer>().targetCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
                    break;
            }
        }
    }
    void Update()
    {
        // Keeps searching each frame until an object tagged "Inventory" exists. After that, it
        // hides the inventory whenever the video is playing.
        if (!inventory)
            inventory = GameObject.FindGameObjectWithTag("Inventory");
        else
        {
            if (GetComponent<VideoPlayer>().isPlaying && inventory.activeSelf)
                inventory.SetActive(false);
        }
    }
    private void OnDisable()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        if (AIContoller.manager)
        {
            AIContoller.manager.currentHumans = 0;
            AIContoller.manager.currentVehicles = 0;
        }
        // Level 4 leaves these objects hidden because the hacking questions take over the screen.
        if (MissionSystemHandler.currentlevel != 4)
        {
            for (int i = 0; i < ObjDeactivate.Length; i++)
            {
                ObjDeactivate[i].SetActive(true);
            }
        }
        // If the player is riding a vehicle, this puts the animator back into its driving state.
        if (player.transform.root.tag == "Vehicle")
        {
            player.GetComponent<Animator>().SetFloat("CarStatus", 4);
            player.GetComponent<Animator>().SetBool("DriveCar", true);
        }
        if (MissionSystemHandler.currentlevel != 4)
        {
            player.GetComponent<InventoryButtonsActivator>().enabled = true;
        }
        if (inventory)
        {
            // Turning it off and on again makes the inventory's own OnDisable and OnEnable run.
            inventory.SetActive(false);
            inventory.SetActive(true);
        }
        // Only in the scene with build index 2, this activates the first child of "Car" and
        // detaches it.
        if (SceneManager.GetActiveScene().buildIndex == 2 && GameObject.Find("Car").transform.childCount > 0)
        {
            GameObject.Find("Car").transform.GetChild(0).gameObject.SetActive(true);
            GameObject.Find("Car").transform.GetChild(0).transform.SetParent(null);
        }
    }
    GameObject[] gameObjects;
    /// <summary>
    /// Leaves the player's vehicle and any vehicle whose root is named "OwnCar". Every
    /// "Vehicle"-tagged object needs an AIVehicle on its root.
    /// </summary>
    void DestroyAllObjects()
    {
        gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < gameObjects.Length; i++)
        {
            Destroy(gameObjects[i]);
        }
        gameObjects = GameObject.FindGameObjectsWithTag("Vehicle");
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i].transform.root.GetComponent<AIVehicle>().vehicleStatus != VehicleStatus.Player && gameObjects[i].transform.root.name != "OwnCar")
                Destroy(gameObjects[i]);
        }
    }
    IEnumerator wait(float sec)
    {
        yield return new WaitForSeconds(sec);
        OnClickSkip();
    }
    public void OnClickSkip()
    {
        // The level is incremented before the load call, so the stats update below records the new
        // value. For example, 12 becomes 13.
        if (MissionSystemHandler.currentlevel == 12)
        {
            LoadingScene.SetActive(true);
            MissionSystemHandler.currentlevel++;
            SceneManager.LoadScene("Fantasy City");
        }
        else if (MissionSystemHandler.currentlevel == 15)
        {
            LoadingScene.SetActive(true);
            MissionSystemHandler.currentlevel++;
            SceneManager.LoadScene("Main City");
        }
        else if (MissionSystemHandler.currentlevel == 17)
        {
            LoadingScene.SetActive(true);
            MissionSystemHandler.currentlevel++;
            SceneManager.LoadScene("Final Fight");
        }
        else if (MissionSystemHandler.currentlevel != 4)
        {
            // `levelsPoints` is indexed by level, so it needs at least currentlevel + 1 entries
            // when it is not empty.
            if (levelsPoints.Length > 0)
                levelsPoints[MissionSystemHandler.currentlevel].SetActive(true);
            player.GetComponent<vLockOnShooter>().enabled = true;
            player.GetComponent<CreateAI>().enabled = true;
            if(inventory)
            inventory.SetActive(true);
        }
        else
        {
            HackingQuestions.SetActive(true);
            MissionSystemHandler.HackingCounter = 0;
            MissionSystemHandler.HackingWriteAnswers = 0;
            // Starts a fresh hacking round with three chances.
            MissionSystemHandler.RemainingChances = 3;
        }
        // The level is stored as a string and replaced only when higher. For example, stored "5"
        // with current level 7 becomes "7". The entry is removed before Add because Add throws on
        // an existing key.
        if (data.playerstats.ContainsKey("highlevel"))
        {
            if (MissionSystemHandler.currentlevel > int.Parse(data.playerstats["highlevel"]))
            {
                // Only this branch sends the value through OnUpdateStats, while both branches
                // save.
                if (data.internet)
                {
                    data.OnUpdateStats("highlevel", MissionSystemHandler.currentlevel);
                    data.playerstats.Remove("highlevel");
                    data.playerstats.Add("highlevel", MissionSystemHandler.currentlevel.ToString());
                    data.SaveWithOutLoadingScene();
                }
                else
                {
                    data.playerstats.Remove("highlevel");
                    data.playerstats.Add("highlevel", MissionSystemHandler.currentlevel.ToString());
                    data.SaveWithOutLoadingScene();
                }
            }
        }
        else
        {
            // On the first record there is no entry yet, so the current level is stored as is.
            data.playerstats.Add("highlevel", MissionSystemHandler.currentlevel.ToString());
            data.SaveWithOutLoadingScene();
        }
        gameObject.SetActive(false);
    }
}
