using UnityEngine;

public class MainMenuBGMusic : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Read every frame so a changed music setting applies at once; without a saved value
        // volume is 1.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("music", 1f);
    }
}
