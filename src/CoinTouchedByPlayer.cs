/*
 * Keeps a collected coin in the scene until it leaves the main camera's view, then destroys it.
 * Another script sets the touched flag, and Update then tests the coin's position against the
 * camera frustum each frame.
 */
using UnityEngine;

public class CoinTouchedByPlayer : MonoBehaviour {
    private bool coinIsTouchedByPlayer;
    private GameObject myMainCamera;

    private void Start() {
        coinIsTouchedByPlayer = false;
        myMainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        gameObject.AddComponent<CollidingSoundWithPlayer>();
    }

    private void Update() {
        if (coinIsTouchedByPlayer) {
            bool isVisible = IsTargetVisible(myMainCamera.GetComponent<Camera>(), gameObject);
            if (!isVisible) {
                Destroy(gameObject);
            }
        }
    }

    private bool IsTargetVisible(Camera c, GameObject go) {
        var planes = GeometryUtility.CalculateFrustumPlanes(c);
        var point = go.transform.position;
        foreach (var plane in planes) {
            // The point counts as visible only if it lies on the inner side of every frustum
            // plane, so one negative distance means it is out of view.
            if (plane.GetDistanceToPoint(point) < 0) {
                return false;
            }
        }
        return true;
    }

    public bool GetCoinIsTouchedByPlayer() {
        return coinIsTouchedByPlayer;
    }

    public void SetCoinIsTouchedByPlayer(bool tmpBool) {
        coinIsTouchedByPlayer = tmpBool;
    }
}
