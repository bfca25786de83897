/*
 * At start, gives each direct child of this object a trigger collider and a tag, both chosen by
 * the tag of parentGameObject. Labyrinth children get convex mesh colliders and the Wall tag,
 * Borders children get box colliders and the Wall tag, and Stairs children get box colliders and
 * the Ground tag. Wall children also receive the collision sound component.
 */
using Unity.VisualScripting;
using UnityEngine;

public class SettingTags : MonoBehaviour {
    public GameObject parentGameObject;

    private void Start() {
        if (parentGameObject.CompareTag("Labyrinth")) {
            // All children will be treated here
            foreach (Transform child in transform) {
                MeshCollider _collider = child.gameObject.AddComponent<MeshCollider>();
                // Unity requires a mesh collider to be convex before it can act as a trigger.
                _collider.convex = true;
                _collider.isTrigger = true;
                child.gameObject.tag = "Wall";
                child.AddComponent<CollidingSoundWithPlayer>();
            }
        } else if (parentGameObject.CompareTag("Borders")) {
            foreach (Transform child in transform) {
                BoxCollider _collider = child.gameObject.AddComponent<BoxCollider>();
                _collider.isTrigger = true;
                child.gameObject.tag = "Wall";
                child.AddComponent<CollidingSoundWithPlayer>();
            }
        } else if (parentGameObject.CompareTag("Stairs")) {
            // All children will be treated here
            foreach (Transform child in transform) {
                BoxCollider _collider = child.gameObject.AddComponent<BoxCollider>();
                _collider.isTrigger = true;
                child.gameObject.tag = "Ground";
            }
        }
    }
}
