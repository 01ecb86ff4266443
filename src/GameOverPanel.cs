/*
 * Reloads the current scene or loads build index 1, and sets time scale back to normal speed in
 * both cases.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPanel : MonoBehaviour
{
    public void OnClickRestart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1f;
    }

    public void OnClickQuit()
    {
        SceneManager.LoadScene(1);
        Time.timeScale = 1f;
    }
}
