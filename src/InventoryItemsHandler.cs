/*
 * Gives the player's owned items to the third-person shooter character's item manager, and handles
 * the menu buttons for equip, weapon change, restart and quit. Owned items come from the shared
 * PlayfabFacebookAuthExample component, which is looked up on enable. The player object is looked
 * up by name every frame until it is found, and OnClickEquip relies on that lookup having
 * succeeded. Restart and quit both request a scene load and then put the time scale back to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Invector.ItemManager;
using UnityEngine.SceneManagement;

public class InventoryItemsHandler : MonoBehaviour
{

    /// <summary>
    /// Shared data component, fetched again each time this object is enabled.
    /// </summary>
    PlayfabFacebookAuthExample data;
    public GameObject emptytext;
    GameObject Player;
    bool playerfound;

    // Use this for initialization
    void OnEnable () {
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();


       
    }

    // Update is called once per frame
    void Update () {
        if (!Player)
        {
            // Retried every frame until an object with exactly this name exists in the scene.
            Player = GameObject.Find("vThirdPersonShooter Instance");
        }
    }

    public void OnClickEquip()
    {

      
        vItemManager ium = Player.GetComponent<vItemManager>();
        if (ium)
        {
            Dictionary<string, string> PlayerItems = data.playeritems;
            if (PlayerItems.Count > 0)
            {
                emptytext.SetActive(false);
                foreach (KeyValuePair<string, string> item in PlayerItems)
                {
                    // Item ids come from the map's values, not its keys; int.Parse throws on a
                    // value that is not a number.
                    ItemReference iref = new ItemReference(int.Parse(item.Value));
                    // Ids the manager already holds are skipped, so pressing equip again does not
                    // duplicate items.
                    if (!ium.ContainItem(iref.id))
                    {
                        ium.AddItem(iref);
                    }
                }
            } else
            {
                emptytext.SetActive(true);
            }
        }
    }


    public void DestroyGameObjects(string tag)
    {
        GameObject[] ForDestroy;
        ForDestroy = GameObject.FindGameObjectsWithTag(tag);
        for (int i = 0; i < ForDestroy.Length; i++)
        {
            Destroy(ForDestroy[i]);
        }
    }

    public void OnClickChangeWeapon()
    {
        AmmoHandler.dontaddammo = false;
    }


    public void OnClickRestart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        // Time scale is global and LoadingPanelHandler sets it to 0, so it is restored here for
        // the loaded scene.
        Time.timeScale = 1;
    }

    public void OnClickQuit()
    {
        SceneManager.LoadScene(1);
        Time.timeScale = 1;
    }
}
