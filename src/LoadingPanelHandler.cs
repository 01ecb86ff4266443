/*
 * Acts as a loading screen. While enabled, each frame it hides any object tagged Inventory or
 * MiniMap and sets the time scale to 0. When disabled it restores the time scale to 1 and, if
 * reactive is set, shows those objects again. The inventory is also stored in
 * PlayerWantedLevelHandler.Inventory_Temp, so it can be restored even when this instance never
 * found it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanelHandler : MonoBehaviour
{
    GameObject inventory;
    GameObject minimap;
    public bool reactive;

    // Update is called once per frame
    void Update()
    {
        // FindGameObjectWithTag only finds active objects, so once hidden, later frames find
        // nothing and the stored references are kept.
        if (GameObject.FindGameObjectWithTag("Inventory"))
        {
            
            inventory = GameObject.FindGameObjectWithTag("Inventory");
            PlayerWantedLevelHandler.Inventory_Temp = inventory;
            inventory.SetActive(false);
            

        }
        if (GameObject.FindGameObjectWithTag("MiniMap"))
        {
            minimap = GameObject.FindGameObjectWithTag("MiniMap");
            minimap.SetActive(false);
        }
        Time.timeScale = 0;

    }

    private void OnDisable()
    {
        Time.timeScale = 1;
        if (reactive)
        {
            if (inventory)
            {
                inventory.SetActive(true);
            } else
            {
                // Falls back to the inventory stored by an earlier loading panel when this one saw
                // none.
                PlayerWantedLevelHandler.Inventory_Temp.SetActive(true);
            }
            
            if (minimap)
            {
                minimap.SetActive(true);
            }

        }
    }



}
