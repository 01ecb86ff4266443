/*
 * Connects the main-menu UI to the PlayfabFacebookAuthExample data object. On enable it passes
 * that object this scene's UI references, restores the saved highest level into
 * MissionSystemHandler, fills the id and name labels, and loads the profile picture from a file
 * when offline or requests it when online. Button handlers either forward to the data object or
 * fill the local vItemManager with store and owned items. Each OnAdd counter reads a stat,
 * increments it, writes it back to playerstats, sends it to the server only when connected, and
 * saves locally in every case.
 */
using Facebook.Unity;
using Invector.ItemManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LoadData : MonoBehaviour
{
    PlayfabFacebookAuthExample data;
    public Text id;
    public Text name;
    public Text gold;
    public GameObject leaderboadparent;
    public GameObject friendslistparent;
    public GameObject buyerror;
    public GameObject loginbutton;
    public Image profile_img;
    /// <summary>
    /// Static request flag: once it is set, the next Update reloads the profile image from file and
    /// clears the flag.
    /// </summary>
    public static bool loadimage;
    void OnEnable()
    {

        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        // Reassigned on every enable, so the data object writes into the UI objects of the current
        // scene.
        data.LeaderBoardParent = leaderboadparent;
        data.FriendProfileParent = friendslistparent;
        data.profile_img = profile_img;
        data.BuyError = buyerror;
        if (data.playerstats.ContainsKey("highlevel"))
        {
            // The level is stored as a string; int.Parse throws if it is not a number.
            MissionSystemHandler.currentlevel = int.Parse(data.playerstats["highlevel"]);
        }

        // Each label is optional, so the null checks let this component run in scenes that lack
        // some of them.
        if (id)
        {
            id.text = data.pfid.ToString();
        }

        if (name)
        {
            name.text = data.fbName.ToString();
        }

        if (PlayfabFacebookAuthExample.fbloggedin && loginbutton)
        {
            loginbutton.SetActive(false);
        }

        // Offline it uses the cached image file; online it requests the picture, with
        // data.GetFacebookPic as the callback.
        if (!data.internet)
        {
            data.LoadImageFromFile("profilepic.png");

            Debug.Log("<color=red>Connection Not Found</color>");
        }
        else
        {
            FB.API("https://graph.facebook.com/" + data.fbid + "/picture?type=large", HttpMethod.GET, data.GetFacebookPic);
            Debug.Log("<color=green>Connection Found</color>");
        }



    }

    void Update()
    {
        // The gold label is refreshed every frame, so rewards and OnAddGold show up immediately.
        gold.text = data.gold.ToString();
        if (loadimage)
        {
            data.LoadImageFromFile("profilepic.png");
            loadimage = false;
        }
    }

    public void OnClickLeaderBoard(string name)
    {

        data.OnClickLeaderBoard(name);
    }

    public void OnClickShare()
    {
        data.FacebookShare();
    }

    public void OnClickInvite()
    {
        data.OnClickAppInvite();

    }

    public void OnClickRequest()
    {
        data.OnClickAppRequest();

    }
    /// <summary>
    /// Store entries are keyed by item id. Items that are neither owned nor already in the manager
    /// are added so the store can show them. Owned items go to the branch that adds their paired
    /// ammo. An item that is unowned but already in the manager matches neither test and is left
    /// alone.
    /// </summary>
    public void OnClickStore()
    {
        vItemManager ium = GetComponent<vItemManager>();
        if (ium)
        {
            Dictionary<string, string> store_items = data.storeitems;
            foreach (KeyValuePair<string, string> item in store_items)
            {
                ItemReference iref = new ItemReference(int.Parse(item.Key));
                // Ownership compares strings, so a key of "10" matches an owned value of "10". It
                // then falls to the else branch, where case 10 adds item 14, using
                // playerstats["10"] as its amount when present.
                if (!data.playeritems.ContainsValue(iref.id.ToString()) && !ium.ContainItem(iref.id))
                {
                    ium.AddItem(iref);
                }
                else
                {
                    if (data.playeritems.ContainsValue(iref.id.ToString()))
                    {
                        // Owned weapons get their paired ammo item once, with its amount taken
                        // from playerstats under the weapon id; 28, 29, 30 and unknown ids add
                        // nothing.
                        switch (iref.id)
                        {
                            case 28:
                                break;
                            case 29:
                                break;
                            case 30:
                                break;
                            case 10:
                                ItemReference Second_iref = new ItemReference(14);
                                if (data.playerstats.ContainsKey(iref.id.ToString()))
                                {
                                    Second_iref.amount = int.Parse(data.playerstats[iref.id.ToString()]);
                                }
                                // The ContainItem guard stops repeated store visits from stacking
                                // the ammo item.
                                if (!ium.ContainItem(Second_iref.id))
                                    ium.AddItem(Second_iref);
                                break;
                            case 16:
                                ItemReference Sec_iref = new ItemReference(18);
                                if (data.playerstats.ContainsKey(iref.id.ToString()))
                                {
                                    Sec_iref.amount = int.Parse(data.playerstats[iref.id.ToString()]);
                                }
                                if (!ium.ContainItem(Sec_iref.id))
                                    ium.AddItem(Sec_iref);
                                break;

                            case 12:
                                ItemReference Sec_iref1 = new ItemReference(17);
                                if (data.playerstats.ContainsKey(iref.id.ToString()))
                                {
                                    Sec_iref1.amount = int.Parse(data.playerstats[iref.id.ToString()]);
                                }
                                if (!ium.ContainItem(Sec_iref1.id))
                                    ium.AddItem(Sec_iref1);
                                break;
                            case 15:
                                ItemReference Sec_iref2 = new ItemReference(19);
                                if (data.playerstats.ContainsKey(iref.id.ToString()))
                                {
                                    Sec_iref2.amount = int.Parse(data.playerstats[iref.id.ToString()]);
                                }
                                if (!ium.ContainItem(Sec_iref2.id))
                                    ium.AddItem(Sec_iref2);
                                break;
                            case 11:
                                ItemReference Sec_iref3 = new ItemReference(13);
                                if (data.playerstats.ContainsKey(iref.id.ToString()))
                                {
                                    Sec_iref3.amount = int.Parse(data.playerstats[iref.id.ToString()]);
                                }
                                if (!ium.ContainItem(Sec_iref3.id))
                                    ium.AddItem(Sec_iref3);
                                break;
                            default:
                                break;
                        }
                    }
                }

            }


        }



    }

    /// <summary>
    /// The tutorial store offers only item 10, and adds it only if the manager lacks it.
    /// </summary>
    public void OnClickTutorailStore()
    {
        vItemManager ium = GetComponent<vItemManager>();
        if (ium)
        {
            ItemReference iref = new ItemReference(10);
            if (!ium.ContainItem(iref.id))
                ium.AddItem(iref);

        }
    }

    /// <summary>
    /// Adds every owned item id (taken from the map's values) to this object's manager, skipping
    /// ids already held; an empty map adds nothing.
    /// </summary>
    public void OnClickEquip()
    {

     
        vItemManager ium = GetComponent<vItemManager>();
        if (ium)
        {
            Dictionary<string, string> PlayerItems = data.playeritems;
            foreach (KeyValuePair<string, string> item in PlayerItems)
            {
                ItemReference iref = new ItemReference(int.Parse(item.Value));
                if (!ium.ContainItem(iref.id))
                {
                    ium.AddItem(iref);
                }
            }

        }
    }


    /// <summary>
    /// Destroys every active object with the tag; if none are found, nothing happens.
    /// FindGameObjectsWithTag throws if the tag is not defined.
    /// </summary>
    public void DestroyGameObjects(string tag)
    {
        GameObject[] ForDestroy;
        ForDestroy = GameObject.FindGameObjectsWithTag(tag);
        for (int i = 0; i < ForDestroy.Length; i++)
        {
            Destroy(ForDestroy[i]);
        }
    }


    /// <summary>
    /// The reward is 15 to 19 coins, since the integer range excludes 20. Local gold rises first,
    /// the server balance only when online, and the local save always.
    /// </summary>
    public void OnAddGold()
    {
        // The data object is looked up again, so this does not depend on OnEnable having run.
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        int temp_coins = Random.Range(15, 20);
        data.gold += temp_coins;
        if (data.internet)
        {
            data.AddInGameCurrency(temp_coins);
        }
        data.SaveWithOutLoadingScene();

    }

    public void OnAddKills()
    {
        // This is the stat KillingPeopleAchiement and KillingPeopleWithAchiement read for their
        // baselines.
        string temp = "peoplekilled";
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        int temp_kills;
        if (data.playerstats.ContainsKey(temp))
        {
            temp_kills = int.Parse(data.playerstats[temp]);
        }
        else
        {
            temp_kills = 0;
        }

        // For example, a stored "7" becomes 8, is written back as "8" and is sent as 8 when
        // online; a missing stat starts at 0 and becomes 1.
        temp_kills++;
        if (data.playerstats.ContainsKey(temp))
        {
            // Removing before Add keeps Add from throwing on an existing key; together they
            // replace the value.
            data.playerstats.Remove(temp);
        }


        data.playerstats.Add(temp, temp_kills.ToString());
        if (data.internet)
        {
            data.OnUpdateStats(temp, temp_kills);
        }
        data.SaveWithOutLoadingScene();

    }
    /// <summary>
    /// Same increment-and-save cycle as OnAddKills, but on the "zombieskilled" stat.
    /// </summary>
    public void OnAddZombieKills()
    {
        string temp = "zombieskilled";
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        int temp_kills;
        if (data.playerstats.ContainsKey(temp))
        {
            temp_kills = int.Parse(data.playerstats[temp]);
        }
        else
        {
            temp_kills = 0;
        }

        temp_kills++;
        if (data.playerstats.ContainsKey(temp))
        {
            data.playerstats.Remove(temp);
        }


        data.playerstats.Add(temp, temp_kills.ToString());
        if (data.internet)
        {
            data.OnUpdateStats(temp, temp_kills);
        }
        data.SaveWithOutLoadingScene();
    }

    /// <summary>
    /// Same increment-and-save cycle, on "carsdestroyed"; int.Parse throws if the stored value is
    /// not numeric.
    /// </summary>
    public void OnAddCarDestroyed()
    {
        string temp = "carsdestroyed";
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        int temp_cars;
        if (data.playerstats.ContainsKey(temp))
        {
            temp_cars = int.Parse(data.playerstats[temp]);
        } else
        {
            temp_cars = 0;
        }
        temp_cars++;
        if (data.playerstats.ContainsKey(temp))
        {
            data.playerstats.Remove(temp);
        }

        data.playerstats.Add(temp, temp_cars.ToString());
        if (data.internet)
        {
            data.OnUpdateStats(temp, temp_cars);
        }
        data.SaveWithOutLoadingScene();
    }
}
