/*
 * Runs a number-sequence quiz. On enable it picks two numbers from 1 to 9 and fills three text
 * children with a sequence that multiplies or adds by the second number, keeping the next term as
 * the answer. CheckAnswer compares the input field with that answer, updates static counters on
 * MissionSystemHandler and shows the next question group. GoSignIn then either raises the level or
 * resets the groups and spends an attempt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HackingMissionHandler : MonoBehaviour
{
    public GameObject MSHGO, AttemptsText;
    public GameObject MyParent;
    public Button FinishButton;

    int m1, m2, ans;
    public GameObject[] questionsgroups;
    int[] array = new int[4];

    void Start()
    {
        this.transform.GetChild(0).GetComponent<InputField>().text = string.Empty;

    }

    private void OnEnable()
    {
        m1 = Random.Range(1, 10);
        m2 = Random.Range(1, 10);
        //operations
        switch (Random.Range(0, 2))
        {
            case 0:
                // Example: m1 = 2 and m2 = 3 fill children 3, 2, 1 with 2, 6, 18, and ans becomes
                // 54.
                multiplay(3, m1);////operation
                break;


            case 1:
                // With m1 = 2 and m2 = 3, the children show 2, 5, 8 and ans is 11.
                add(3, m1);//operation
                break;
        }

    }

    void Update()
    {
        // CheckAnswer adds one to HackingCounter on each call, so the button unlocks on the fourth
        // check.
        if (MissionSystemHandler.HackingCounter > 3)
        {
            FinishButton.interactable = true;
        }
        else
        {
            FinishButton.interactable = false;
        }

    }


    void multiplay(int no, int value)
    {
        if (no > 0)
        {
            transform.GetChild(no).GetComponent<Text>().text = string.Empty + value;
            value = value * m2;
            multiplay(no - 1, value);
        }
        else
        {
            ans = value;///answer
        }
    }




    void add(int no, int value)
    {
        if (no > 0)
        {
            transform.GetChild(no).GetComponent<Text>().text = string.Empty + value;
            value = value + m2;
            add(no - 1, value);
        }
        else
        {
            ans = value;///answer
        }
    }


    public void CheckAnswer()
    {
        if (this.transform.GetChild(0).GetComponent<InputField>().text.Equals(string.Empty + ans))
        {
            MissionSystemHandler.HackingWriteAnswers++;
        }
        else
        {
            print("Wrong");
        }

        MissionSystemHandler.HackingCounter++;

        // The loop stops one short of the end, so i + 1 stays in range; when the last group is
        // active, nothing changes.
        for (int i = 0; i < questionsgroups.Length - 1; i++)
        {
            if (questionsgroups[i].activeSelf)
            {
                questionsgroups[i + 1].SetActive(true);
                questionsgroups[i].SetActive(false);
                break;
            }
        }
    }


    public void GoSignIn()
    {
        // Passing needs more than three correct answers.
        if (MissionSystemHandler.HackingWriteAnswers > 3)
        {
            MissionSystemHandler.currentlevel++;
            MyParent.SetActive(false);
            MSHGO.SetActive(true);
        }
        else
        {
            if (MissionSystemHandler.RemainingChances > 0)
            {
                MissionSystemHandler.RemainingChances--;
                this.AttemptsText.GetComponent<Text>().text = "Attempts Remain : " + MissionSystemHandler.RemainingChances;

                // Indexes 0 to 3 need at least four groups, and only the first group is shown
                // again.
                questionsgroups[0].SetActive(true);
                questionsgroups[1].SetActive(false);
                questionsgroups[2].SetActive(false);
                questionsgroups[3].SetActive(false);

                // Both counters reset so the retry starts from zero.
                MissionSystemHandler.HackingWriteAnswers = 0;
                MissionSystemHandler.HackingCounter = 0;
            }
            else
            {
                // With no attempts left, the quiz closes without raising the level.
                MyParent.SetActive(false);
                MSHGO.SetActive(true);
            }
        }
    }
}
