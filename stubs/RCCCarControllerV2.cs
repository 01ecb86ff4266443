// A plain stand-in for the Realistic Car Controller kit: the car takes in the player that
// RCCEnterExitPlayer sends it.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl;

    void Act(GameObject player)
    {
        player.SetActive(false);
        canControl = true;
    }
}
