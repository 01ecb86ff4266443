/*
 * While MissionSystemHandler.levelsystem is false, finds the object tagged "Inventory", hides it,
 * and shows it again after one second before disabling this component.
 */
using System.Collections;
using UnityEngine;

public class InventoryButtonsActivator : MonoBehaviour
{
    GameObject inventory;


    void Update()
    {
        if (!MissionSystemHandler.levelsystem)
        {
            if (!inventory)
            {
                inventory = GameObject.FindGameObjectWithTag("Inventory");
            }
            else
            {
                inventory.SetActive(false);
                StartCoroutine(wait());
            }

        }

    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
        inventory.SetActive(true);
        // Disabling the component stops Update from hiding the inventory again.
        this.GetComponent<InventoryButtonsActivator>().enabled = false;
    }
}
