/*
 * Runs a mode-select menu where arrow buttons step an index through 0–2 and show only the matching
 * button. Other handlers set the static MissionSystemHandler.levelsystem flag and load scenes.
 * OnEnable must run first: it resets the index and time scale and finds the
 * PlayfabFacebookAuthExample whose playerstats story mode reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModesButtonHandler : MonoBehaviour
{
    PlayfabFacebookAuthExample data;
    public GameObject[] btns;
    public GameObject internetrequired;
    int x;
    void OnEnable()
    {
        Time.timeScale = 1;
        x = 0;
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
    }
    public void OnClickArrowRight()
    {
        x++;
        // The index wraps within 0–2, so three right presses starting from 0 land back on 0.
        if (x > 2)
        {
            x = 0;
        }
        Changebtn();
    }
    public void OnClickArrowLeft()
    {
        x--;
        if (x < 0)
        {
            x = 2;
        }
        Changebtn();
    }
    private void Changebtn()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // Only the button at x modulo the array length stays active; with two buttons and x =
            // 2, the first button is shown.
            if (i == x % btns.Length)
            {
                btns[i].SetActive(true);
            }
            else
            {
                btns[i].SetActive(false);
            }
        }
    }
    public void OnSelectMode(bool usemissions)
    {
        MissionSystemHandler.levelsystem = usemissions;

    }
    public void OnLoadScene(int no)
    {
        // Loads relative to the current build index; from index 3 with no = 1, it loads index 4.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + no);
    }
    public void OnSelectStoryMode()
    {
        if (data.playerstats.ContainsKey("highlevel"))
        {
            MissionSystemHandler.levelsystem = true;
            // Below 13 loads Main City, 13–14 Fantasy City, 15–16 Main City again, and 17 and above
            // Final Fight.
            if (int.Parse(data.playerstats["highlevel"]) < 13)
            {
                SceneManager.LoadScene("Main City");
            }
            else if (int.Parse(data.playerstats["highlevel"]) >= 13 && int.Parse(data.playerstats["highlevel"]) < 15)
            {
                SceneManager.LoadScene("Fantasy City");
            }
            else if (int.Parse(data.playerstats["highlevel"]) >= 15 && int.Parse(data.playerstats["highlevel"]) < 17)
            {
                SceneManager.LoadScene("Main City");
            }
            else if (int.Parse(data.playerstats["highlevel"]) >= 17)
            {
                SceneManager.LoadScene("Final Fight");
            }
        }
        else
        {
            // A missing key counts as level 0, so it is stored as "0" and the story starts in Main
            // City.
            data.playerstats.Add("highlevel", "0");
            SceneManager.LoadScene("Main City");
        }
    }
}
