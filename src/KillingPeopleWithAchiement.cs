/*
 * Runs a kill challenge tied to one named weapon. On enable, KillPeople is set to a countdown of
 * 10 to 19. Each frame the right-hand weapon is compared by name with WeaponName, and the result
 * goes into the static flag killpeoplewithweapon. killed() either shows the current count or, once
 * KillPeople drops below 1, adds 50 gold, saves, swaps the panels and disables this object.
 * KillPeople is public static and only assigned here, so it stays at its random value unless other
 * code changes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillingPeopleWithAchiement : MonoBehaviour
{
    public static int KillPeople;
    int startcount;
    PlayfabFacebookAuthExample data;
    vShooterManager shootermanager;
    vMeleeManager meleemanager;
    public string WeaponName;
    public bool WeaponMelee;
    public static bool killpeoplewithweapon;

    // Use this for initialization
    void OnEnable()
    {
        data = FindObjectOfType<PlayfabFacebookAuthExample>().GetComponent<PlayfabFacebookAuthExample>();
        // Both managers come from the object with exactly this name, which must exist when this is
        // enabled.
        shootermanager = GameObject.Find("vThirdPersonShooter Instance").GetComponent<vShooterManager>();
        meleemanager = GameObject.Find("vThirdPersonShooter Instance").GetComponent<vMeleeManager>();
        KillPeople = Random.Range(10, 20);
        if (data.playerstats.ContainsKey("peoplekilled"))
        {
            startcount = int.Parse(data.playerstats["peoplekilled"]);
        }
        else
        {
            startcount = 0;
        }
        // Called once on enable, so the label shows the starting count before the weapon is ever
        // held.
        killed();
    }

    // Update is called once per frame
    void Update()
    {
        // WeaponMelee selects the source: melee compares the right weapon's GameObject name,
        // shooter compares its weaponName.
        if (WeaponMelee)
        {
            if (meleemanager.rightWeapon)
            {
                // The flag is set only while the named weapon is held, and cleared while another
                // weapon of the same kind is.
                killpeoplewithweapon = meleemanager.rightWeapon.name == WeaponName;
                if (killpeoplewithweapon)
                {
                    killed();
                }
            } else
            {
                killpeoplewithweapon = false;
            }
        } else
        {
            if (shootermanager.rWeapon)
            {
                killpeoplewithweapon = shootermanager.rWeapon.weaponName == WeaponName;
                if (killpeoplewithweapon)
                {
                    killed();
                }
            } else
            {
                killpeoplewithweapon = false;
            }
        }

   
    }


    void killed()
    {
        // The reward fires when KillPeople is 0 or less; the flag is cleared before the reward is
        // given.
        if (1 > KillPeople)
        {
            killpeoplewithweapon = false;
            data.gold += 50;
            data.SaveWithOutLoadingScene();
            transform.parent.parent.GetChild(0).gameObject.SetActive(false);
            transform.parent.parent.parent.GetChild(0).gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {

            transform.parent.parent.GetChild(0).GetChild(1).gameObject.SetActive(false);
            transform.parent.parent.GetChild(0).GetChild(0).gameObject.SetActive(true);
            // Shows the countdown itself rather than a difference, e.g. 12 left reads "Kills(" +
            // WeaponName + ") : 12".
            transform.parent.parent.GetChild(0).GetChild(0).GetComponent<Text>().text = "Kills("+ WeaponName + ") : " + (KillPeople);
        }
    }
}
