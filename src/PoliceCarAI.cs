/*
 * A police car reacts to the player entering its trigger. If the wanted level is above zero it
 * starts chasing at once; otherwise it remembers the contact and starts chasing once the wanted
 * level rises. While chasing, Update turns off the car's normal driving components and drives the
 * root toward the player. The chase ends when the player leaves the trigger while wanted, or when
 * the player's health drops below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoliceCarAI : MonoBehaviour
{
    GameObject player;
    GameObject temp;

    GameObject policeparent;

    bool startfollow;
    bool donotice;

    RaycastHit hit;

    // Start is called before the first frame update
    void Start()
    {
        policeparent = GameObject.Find("PolicePoint");
        donotice = false;
    }

    // Update is called once per frame
    void Update()
    {
        // This search runs every frame, so the object stored by OnTriggerEnter is replaced by the
        // tagged player.
        player = GameObject.FindGameObjectWithTag("Player");
        if (startfollow && player)
        {
            transform.root.GetComponent<AIVehicle>().enabled = false;
            transform.root.GetComponent<VehicleControl>().enabled = false;
            transform.root.GetComponent<CarComponents>().enabled = false;
            transform.root.LookAt(player.transform);
            if (Vector3.Distance(transform.root.position, player.transform.position) > 2)
            {
                // The car moves 0.5 units per second, independent of frame rate, until it is
                // within 2 units of the player.
                transform.root.position = Vector3.MoveTowards(transform.root.position, player.transform.position,0.5f*Time.deltaTime);
            }
            else
            {
                // The child at index 7 must carry PoliceCarGunFocus, or this throws once the car
                // reaches the player.
                transform.GetChild(7).GetComponent<PoliceCarGunFocus>().enabled = true;
            }
        }
        else if(donotice && PlayerWantedLevelHandler.wantedlevel > 0)
        {
            startfollow = true;
            // Every child of PolicePoint is destroyed when a noticed player becomes wanted.
            foreach(Transform t in policeparent.transform)
            {
                Destroy(t.gameObject);
            }
            donotice = false;
        }
        else
        {
            transform.root.GetComponent<AIVehicle>().enabled = true;
            transform.root.GetComponent<VehicleControl>().enabled = true;
            transform.root.GetComponent<CarComponents>().enabled = true;
        }
        // This runs after the branches above, so a player whose health is below 1 ends the chase
        // within the same frame.
        if (player && player.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth < 1)
        {
            transform.root.GetComponent<AIVehicle>().enabled = true;
            transform.root.GetComponent<VehicleControl>().enabled = true;
            transform.root.GetComponent<CarComponents>().enabled = true;
            player = null;
            startfollow = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player" && PlayerWantedLevelHandler.wantedlevel > 0)
        {
            player = other.gameObject;
            startfollow = true;
        }
        else if( other.transform.root.tag == "Player" && PlayerWantedLevelHandler.wantedlevel < 1 )
        {
            player = other.gameObject;
            donotice = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Player" && PlayerWantedLevelHandler.wantedlevel > 0)
        {
            player = null;
            startfollow = false;
            donotice = false;
        }
    }
}
