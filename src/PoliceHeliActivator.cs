/*
 * Once the wanted level exceeds 4, the helicopter's AI, damage, audio and second child are
 * switched on; nothing here turns them off.
 */
using UnityEngine;

public class PoliceHeliActivator : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(PlayerWantedLevelHandler.wantedlevel > 4)
        {
            this.GetComponent<PoliceHeliAI>().enabled = true;
            this.GetComponent<TakeDamageFromPlayer>().enabled = true;
            this.GetComponent<AudioSource>().enabled = true;
            transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
