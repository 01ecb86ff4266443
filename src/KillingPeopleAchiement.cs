/*
 * Runs a kill challenge based on the stored "peoplekilled" stat. On enable it takes the current
 * count as a baseline and picks a target of 10 to 19 further kills. Each frame it compares the
 * stat's growth with that target. Below the target it shows the kills remaining. On success it
 * adds 50 gold, saves, swaps the panels above it and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillingPeopleAchiement : MonoBehaviour
{
    int KillPeople;
    int startcount;
    PlayfabFacebookAuthExample data;
    
    // Use this for initialization
    void OnEnable()
    {
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        KillPeople = Random.Range(10, 20);
        if (data.playerstats.ContainsKey("peoplekilled"))
        {
            // Kills made before enabling are excluded. For example, a stat of 40 with a target of
            // 12 requires the stat to reach 52.
            startcount = int.Parse(data.playerstats["peoplekilled"]);
        }
        else
        {
            startcount = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The stat is read fresh every frame, so kills recorded by LoadData.OnAddKills show up
        // here at once.
        int killedcount = data.playerstats.ContainsKey("peoplekilled") ? int.Parse(data.playerstats["peoplekilled"]) : 0;
        if (killedcount - startcount >= KillPeople)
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
           // With startcount 40, a target of 12 and a stat of 45, this shows 7.
           transform.parent.parent.GetChild(0).GetChild(0).GetComponent<Text>().text = "Kills : " + ((startcount+KillPeople) -  killedcount);
        }


    }
}
