/*
 * Lets the player board or leave a helicopter. The trigger stores the player and shows the drive
 * button. The drive click points the follow camera at the helicopter root and parents the player
 * to the root's "Sit Point" child or unparents them. It then swaps the player's camera and
 * controller with the helicopter camera.
 */
using UnityEngine;
using Invector.CharacterController;
using Invector;
using UnityEngine.UI;

public class HelicopterDetectPlayer : MonoBehaviour
{
    public GameObject HeliCam, DriveButton;
    GameObject temp;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            temp = other.gameObject;
            DriveButton.SetActive(true);
        }
    }


    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            temp = null;
            DriveButton.SetActive(false);
        }
    }


    public void OnClickDriveHeli()
    {
        GameUI.flyID = 0;
        HeliCam.GetComponent<FollowTargetCamera>().Target = transform.root;


        GameObject ChopperSitPoint = transform.root.Find("Sit Point").gameObject;

        GameObject bird_pos = this.gameObject;


        // An empty seat means the player boards; otherwise the seated player leaves.
        if (ChopperSitPoint.transform.childCount == 0)
        {
            // temp is set only by OnTriggerEnter, so boarding uses the player found by the
            // trigger.
            temp.transform.SetParent(ChopperSitPoint.transform);
            temp.transform.position = Vector3.MoveTowards(temp.transform.position, ChopperSitPoint.transform.position, Time.deltaTime * 3f);
            temp.transform.rotation = Quaternion.RotateTowards(temp.transform.rotation, ChopperSitPoint.transform.rotation, Time.deltaTime * 250);

        }
        else
        {
            temp.transform.SetParent(null);
            // The player moves only one frame's step toward this object, not onto it.
            temp.transform.position = Vector3.MoveTowards(temp.transform.position, bird_pos.transform.position, Time.deltaTime * 3f);
            temp.transform.rotation = Quaternion.RotateTowards(temp.transform.rotation, bird_pos.transform.rotation, Time.deltaTime * 250);
            // Gravity is turned back on when the player leaves; boarding here does not turn it
            // off.
            transform.root.GetComponent<Rigidbody>().useGravity = true;
        }
        // HeliCam is active only while the player is seated, so boarding passes false and leaving
        // passes true.
        ComponentsStatus(HeliCam.activeSelf);
    }



    public void ComponentsStatus(bool active)
    {
        AIContoller.manager.playerCamera.GetComponent<Camera>().enabled = active;
        temp.GetComponent<vThirdPersonController>().enabled = active;
        temp.GetComponent<Rigidbody>().isKinematic = !active;
        temp.GetComponent<Collider>().enabled = active;
        HeliCam.SetActive(!active);
    }
}
