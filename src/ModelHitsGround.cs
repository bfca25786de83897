/*
 * Schedules a spawned model's destruction when it first touches ground or a wall, after a delay
 * derived from its tag and the level. It also attaches the collision sound component at start.
 */
using UnityEngine;

public class ModelHitsGround : MonoBehaviour {
    private const int myFixedTimeValue = 10;
    private float mySecondsToDestroyModel;
    private bool modelIsCollided;

    private void Start() {
        modelIsCollided = false;
        mySecondsToDestroyModel = IDataSharing.CalculateSecondsToWaitToDestroyModel(gameObject);
        gameObject.AddComponent<CollidingSoundWithPlayer>();
    }

    private void OnTriggerEnter(Collider other) {
        // Model touches ground.

        if (other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("Wall")) {
            // The flag keeps later contacts from scheduling another destroy.
            if (!modelIsCollided) {
                modelIsCollided = true;
                // Model will be destroyed/hidden after "mySecondsToDestroyModel" seconds.
                Destroy(gameObject, mySecondsToDestroyModel);
            }
        }
    }
}
