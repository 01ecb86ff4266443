/*
 * Lets the player mount and dismount a dragon and steer it. While the player is inside the
 * trigger, the drive button is shown. The drive click parents the player to this seat object or
 * unparents them, points the follow camera at the dragon root, and swaps control between the
 * player's camera and controller and the flight camera. Once the fly buttons clear their
 * first-click flags, Update moves the root from the joystick axes.
 */
using UnityEngine;
using Invector.CharacterController;
using Invector;
using UnityEngine.UI;
using CnControls;

public class DragonDetectPlayer : MonoBehaviour
{
    public GameObject HeliCam, DriveButton;
    GameObject temp;
    bool firstclickonfly = true, firstclickonflyPlane = true, NotOnTerrain;
    RaycastHit hit;


    // Update is called once per frame
    void Update()
    {
        if (!firstclickonfly)
        {

            // Climbing is allowed only below a root height of 45, and descending has no lower
            // limit here.
            if (transform.root.position.y < 45 && CnInputManager.GetAxis("Vertical") > 0)
            {

                transform.root.Translate(Vector3.up * CnInputManager.GetAxis("Vertical") * 10 * Time.deltaTime);

            }

            else if (CnInputManager.GetAxis("Vertical") < 0)
            {
                transform.root.Translate(Vector3.up * CnInputManager.GetAxis("Vertical") * 10 * Time.deltaTime);
            }

            // At full deflection, Horizontal yaws at 40 degrees per second, and the second stick
            // moves the root forward or sideways at 10 units per second.
            transform.root.Rotate(Vector3.up * CnInputManager.GetAxis("Horizontal") * 40 * Time.deltaTime);

            transform.root.Translate(Vector3.forward * CnInputManager.GetAxis("Vertical_2") * 10 * Time.deltaTime);
            // Vector3.left times -10 moves the root right for a positive Horizontal_2.
            transform.root.Translate(Vector3.left * CnInputManager.GetAxis("Horizontal_2") * -10 * Time.deltaTime);


        }

        if (!firstclickonflyPlane)
        {

            // Plane mode adds forward motion at 10 units per second with no input. onClickFlyPlane
            // also clears firstclickonfly, so the stick controls above run as well.
            transform.root.Translate(Vector3.forward * 10 * Time.deltaTime);

        }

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


    public void OnClickDriveDragon()
    {
        GameUI.flyID = 2;
        HeliCam.GetComponent<FollowTargetCamera>().Target = transform.root;

        GameObject DragonSitPoint = this.gameObject;

        // With no child on the seat, nobody is mounted, so this branch mounts the player;
        // otherwise it dismounts them.
        if (DragonSitPoint.transform.childCount == 0)
        {
            temp = GameObject.FindGameObjectWithTag("Player");
            temp.transform.SetParent(DragonSitPoint.transform, false);
            // These run once per click, so they move and turn the player by only a single frame's
            // step.
            temp.transform.position = Vector3.MoveTowards(temp.transform.position, DragonSitPoint.transform.position, Time.deltaTime * 3f);
            temp.transform.rotation = Quaternion.RotateTowards(temp.transform.rotation, DragonSitPoint.transform.rotation, Time.deltaTime * 250);
            // With gravity off, the dragon does not fall while mounted.
            this.transform.root.GetComponent<Rigidbody>().useGravity = false;

        }
        else
        {
            temp = GameObject.FindGameObjectWithTag("Player");
            temp.transform.SetParent(null, true);
            temp.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            temp.transform.position = DragonSitPoint.transform.position;
            temp.transform.rotation = Quaternion.identity;
            this.transform.root.GetComponent<Rigidbody>().useGravity = true;


        }

        // HeliCam is active only while mounted. On mount, false disables the player camera,
        // controller and collider; on dismount, true restores them.
        ComponentsStatus(HeliCam.activeSelf);
    }



    public void ComponentsStatus(bool active)
    {
        AIContoller.manager.playerCamera.GetComponent<Camera>().enabled = active;
        temp.GetComponent<vThirdPersonController>().enabled = active;
        temp.GetComponent<Rigidbody>().isKinematic = !active;
        temp.GetComponent<Collider>().enabled = active;
        HeliCam.SetActive(!active);
        // After dismount, temp is cleared, so the next mount finds the player through the tag
        // lookup.
        if (active)
            temp = null;
    }

    public void onClickFly()
    {
        if (firstclickonfly)
        {
            // Only the root named "RedDragon" gets the take-off animation.
            if (transform.root.name == "RedDragon")
            {
                transform.root.GetComponent<Animator>().SetBool("Take Off", true);
            }
            firstclickonfly = false;
        }
    }
    public void onClickFlyPlane()
    {
        if (firstclickonflyPlane)
        {
            firstclickonfly = false;
            firstclickonflyPlane = false;
        }
    }
}
