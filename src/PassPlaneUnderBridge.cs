/*
 * Runs a challenge to pass under a bridge a random 5–9 times, counted in the static passedbridge
 * that OnEnable resets to 0. Each frame it shows the remaining count in a sibling UI text. Once
 * the target is reached, it awards 50 gold, saves, swaps the parent panels and disables itself,
 * which stops Update from paying the reward again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassPlaneUnderBridge : MonoBehaviour
{
    public static int passedbridge;
    int passbridge;
    PlayfabFacebookAuthExample data;
    void OnEnable()
    {
        passedbridge = 0;
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        passbridge = Random.Range(5, 10);
    }
    void Update()
    {
        if (passedbridge >= passbridge)
        {
            data.gold += 50;
            data.SaveWithOutLoadingScene();
            transform.parent.parent.GetChild(0).gameObject.SetActive(false);
            transform.parent.parent.parent.GetChild(0).gameObject.SetActive(true);

            gameObject.SetActive(false);
        }
        else
        {
            transform.parent.parent.GetChild(0).GetChild(1).gameObject.SetActive(false);
            transform.parent.parent.GetChild(0).GetChild(0).gameObject.SetActive(true);
            transform.parent.parent.GetChild(0).GetChild(0).GetComponent<Text>().text = "Pass Plane Under the Bridge : "+ (passbridge- passedbridge);
        }
    }
}
