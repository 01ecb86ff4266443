/*
 * Watches an Invector AI character's health and shows its health bar once it is damaged. When
 * health drops below 1, it waits three seconds, then records the kill and adjusts counters. It
 * then spawns any reward and destroys the character.
 */
using UnityEngine;
using System.Collections;
using Invector;
public class NPCdied : MonoBehaviour
{
    public GameObject Reward;
    public GameObject HealthBar;

    public bool zombie;
    LoadData ld = new LoadData();
    bool dying;
    void Update()
    {
        if (GetComponent<v_AIController>().currentHealth < GetComponent<v_AIController>().maxHealth && HealthBar)
        {
            HealthBar.SetActive(true);
        }
        if (GetComponent<v_AIController>().currentHealth < 1 && !dying)
        {
            dying = true;
            StartCoroutine(wait());
        }

    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(3);
        if (zombie)
        {
            ld.OnAddZombieKills();
        }
        else
        {
            ld.OnAddKills();
        }
        if (KillingPeopleWithAchiement.killpeoplewithweapon)
        {
            KillingPeopleWithAchiement.KillPeople--;
        }
        AIContoller.manager.currentHumans -= 1;
        if (Reward)
        {
            Instantiate(Reward, new Vector3(transform.position.x, -0.5f, transform.position.z), Quaternion.Euler(new Vector3(-90, 0, 90)));

        }
        Destroy(gameObject);
    }

}
