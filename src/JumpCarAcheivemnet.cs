/*
 * Runs a ramp-jump challenge. Other code raises the static counter jumped, and each frame this
 * compares it with a random target chosen on enable. Below the target it shows the jumps left.
 * Once the target is reached it adds 50 gold, saves, swaps the achievement panels above it and
 * disables itself. The GetChild paths assume a fixed hierarchy above this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpCarAcheivemnet : MonoBehaviour
{
    public static int jumped;
    int jumps;
    PlayfabFacebookAuthExample data;
    // Use this for initialization
    void OnEnable()
    {
        // Enabling resets the shared counter, so jumps made before enabling do not count.
        jumped = 0;
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        // Integer Random.Range excludes the upper bound, so the target is 5 to 9.
        jumps = Random.Range(5, 10);
    }

    // Update is called once per frame
    void Update()
    {
        // The reward is granted once, because the object disables itself in the same frame.
        if (jumped >= jumps)
        {
            data.gold += 50;
            data.SaveWithOutLoadingScene();
            
            transform.parent.parent.GetChild(0).gameObject.SetActive(false);
            transform.parent.parent.parent.GetChild(0).gameObject.SetActive(true);
            gameObject.SetActive(false);
        } else
        {
            transform.parent.parent.GetChild(0).GetChild(1).gameObject.SetActive(false);
            transform.parent.parent.GetChild(0).GetChild(0).gameObject.SetActive(true);
            transform.parent.parent.GetChild(0).GetChild(0).GetComponent<Text>().text = "Jump from Ramp : " + (jumps - jumped);
        }

      
    }
}
