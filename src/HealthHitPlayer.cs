using UnityEngine;

public class HealthHitPlayer : MonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        // Model touches the player.

        if (other.gameObject.CompareTag("Player")) {
            Destroy(gameObject); // Model object is destroyed.
        }
    }
}
