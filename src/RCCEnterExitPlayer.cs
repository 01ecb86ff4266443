/*
 * Casts a ray forward each frame; on hitting part of a car with RCCCarControllerV2 it shows a
 * get-in prompt, and on E asks the car's root to run "Act".
 */
using UnityEngine;

public class RCCEnterExitPlayer : MonoBehaviour {

    private bool showGui;
    public float maxRayDistance = 2f;

	void Update () {

        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Debug.DrawRay(transform.position, transform.forward * maxRayDistance, Color.red);
        RaycastHit hit;

        if ( Physics.Raycast (transform.position, forward, out hit, maxRayDistance)) {

            // Searching parents lets a hit on any child collider of the car count.
            if (hit.transform.GetComponentInParent<RCCCarControllerV2> ()) {

                showGui = true;
                print ("sit");

                if (Input.GetKeyDown (KeyCode.E)) {

                    // Passes the parent CharacterController's object; a root with no Act receiver
                    // is ignored without error.
                    hit.transform.root.SendMessage ("Act", GetComponentInParent<CharacterController> ().gameObject, SendMessageOptions.DontRequireReceiver);

                }

                return;
            } else {

                showGui = false;

            }

        } else {

            showGui = false;

        }


	}

    void OnGUI() {

        // The label sits at about 41% of width and 29% of height, e.g. x≈791 on a 1920-wide
        // screen.
        if (showGui)
            GUI.Label(new Rect(Screen.width - (Screen.width / 1.7f), Screen.height - (Screen.height / 1.4f), 800, 100), "Press ''E'' key to Get In");

    }

}
