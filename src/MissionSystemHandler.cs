/*
 * Holds static mission state that other scripts share; LoadData sets currentlevel from the saved
 * highest level. On enable it keeps itself in the static field me, starts the video player on the
 * clip for currentlevel, and then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Invector.ItemManager;

public class MissionSystemHandler : MonoBehaviour {

    public static int currentlevel;
    public GameObject VideoPlayer;
    public GameObject Player;

    public static int HackingCounter;
    public static int HackingWriteAnswers;
    public static int RemainingChances;
    public static GameObject me;
    public static bool levelsystem;
    public static bool levelrestarted;
    // Use this for initialization
    void OnEnable ()
    {
        me = this.gameObject;
        VideoPlayer.GetComponent<VideoPlayerHandler>().clipnumber = currentlevel;
        VideoPlayer.SetActive(true);
        this.gameObject.SetActive(false);
        
    }
}
