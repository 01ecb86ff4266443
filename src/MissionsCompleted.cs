/*
 * Every frame, shows the level-complete object once the enemies and turrets containers both have
 * no children left.
 */
using UnityEngine.Video;
using UnityEngine;
using UnityEngine.UI;

public class MissionsCompleted : MonoBehaviour
{
    public GameObject enemeies;
    public GameObject turruts;
    public GameObject levelsComplete;
 
     void Update()
    {
        if ((enemeies.transform.childCount < 1) && (turruts.transform.childCount < 1))
        {
            levelsComplete.SetActive(true);
        }
    }
}
