/*
 * When the Player enters the trigger, adds gold through LoadData and destroys the pickup from its
 * root.
 */
using UnityEngine;

public class OnCollectCurrency : MonoBehaviour
{
    LoadData ld = new LoadData();
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ld.OnAddGold();
            Destroy(transform.root.gameObject);
        }
    }
}
