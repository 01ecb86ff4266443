/*
 * On each enable, picks a random goal of car kills and takes the current "carsdestroyed" stat as a
 * baseline. Every frame it shows the kills still needed in a sibling UI text, and once the goal is
 * reached it adds 50 gold, saves and deactivates itself.
 */
using UnityEngine;

public class DestroyCarsAchivement : MonoBehaviour
{
    int DestroyCars, startcount;
    PlayfabFacebookAuthExample data;

    private void OnEnable()
    {
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();

        // Integer Random.Range excludes the upper bound, so the goal is 3, 4 or 5.
        DestroyCars = Random.Range(3, 6);
        if (data.playerstats.ContainsKey("carsdestroyed"))
        {
            startcount = int.Parse(data.playerstats["carsdestroyed"]);
        }
        else
        {
            startcount = 0;
        }
    }
    void Update()
    {
        // A player who has destroyed no car yet has no "carsdestroyed" entry, which counts as 0.
        int destroyedcount = data.playerstats.ContainsKey("carsdestroyed") ? int.Parse(data.playerstats["carsdestroyed"]) : 0;
        // Example: baseline 10, goal 4, stat now 13 gives 3 < 4, so the text reads "Kills : 1"; at
        // 14 the reward fires.
        if (destroyedcount - startcount >= DestroyCars)
        {
            data.gold += 50;
            data.SaveWithOutLoadingScene();

            // Deactivating stops Update, so the gold is added once per enable.
            this.gameObject.SetActive(false);
        }
        else
        {
            this.transform.parent.parent.GetChild(0).GetChild(1).gameObject.SetActive(false);
            this.transform.parent.parent.GetChild(0).GetChild(0).gameObject.SetActive(true);

            this.transform.parent.parent.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Kills : " + (startcount + DestroyCars - destroyedcount);
        }
    }
}
