/*
 * Turns the object's box collider into a trigger while a Player-tagged collider is inside it, and
 * back into a solid collider when that collider leaves.
 */
using UnityEngine;

public class HiddenPassage : MonoBehaviour {
    private BoxCollider myBoxCollider;

    private void Start() {
        myBoxCollider = gameObject.GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Player")) {
            myBoxCollider.isTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag("Player")) {
            myBoxCollider.isTrigger = false;
        }
    }
}
