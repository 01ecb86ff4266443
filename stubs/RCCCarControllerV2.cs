// A plain stand-in for the Realistic Car Controller kit: the car takes in the player that
// RCCEnterExitPlayer sends it.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl;
    public GameObject driver;

    void Act(GameObject player)
    {
        driver = player;
        player.SetActive(false);
        canControl = true;
    }
}
