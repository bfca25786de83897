/*
 * Spawns enemies and health items at random points under the roof each time the shared score
 * changes. Update compares the score with the last one seen and starts one coroutine per model
 * type. Each coroutine creates a number of copies scaled by the score and waits a level-derived
 * interval between them. Coroutines from earlier score changes keep running alongside the new
 * ones.
 */
using System.Collections;
using UnityEngine;

public class CreatingModelsUnderRoof : MonoBehaviour {
    public GameObject myRoofModel;
    public GameObject myEnemyModel;
    public GameObject myEnemyModel2;
    public GameObject myHealthModel;
    private const float minCoordinate = -45;
    private const float maxCoordinate = 45;
    private int previousScore;
    private float mySecondsToCreateNewModel;

    private void Start() {
        previousScore = 0;
        mySecondsToCreateNewModel = IDataSharing.CalculateSecondsToWaitToCreateNewModel();
    }

    private void Update() {
        if (previousScore != IDataSharing.currentScore) {
            previousScore = IDataSharing.currentScore;
            StartCoroutine(instantiateGameObjects(myEnemyModel, 20, mySecondsToCreateNewModel));
            StartCoroutine(instantiateGameObjects(myEnemyModel2, 10, mySecondsToCreateNewModel));
            StartCoroutine(instantiateGameObjects(myHealthModel, 5, mySecondsToCreateNewModel));
        }
    }

    public IEnumerator instantiateGameObjects(GameObject tmpGameObject, int tmpModelAmountFactor, float tmpSecondsToCreateNewModel) {

        // The count grows with the score: at score 3, an enemy factor of 20 gives 60 copies, and
        // score 0 gives none.
        int totalNumberOfModels = tmpModelAmountFactor * IDataSharing.currentScore;

        for (int i = 0; i < totalNumberOfModels; i++) {

            float xPos = Random.Range(minCoordinate, maxCoordinate);
            // Heights range from 50 units to 2 units below the roof.
            float yPos = Random.Range(myRoofModel.transform.position.y - 50, myRoofModel.transform.position.y - 2);
            float zPos = Random.Range(minCoordinate, maxCoordinate);
            float xTilt = Random.Range(0.4f, 1.6f);
            float yTilt = Random.Range(0.4f, 1.6f);

            // An x tilt near 1 is moved to 0.8, so values from 0.9 to 1.1 are never used.
            if (xTilt >= 0.9 && xTilt <= 1.1) {
                xTilt = 0.8f;
            }
            GameObject gameObjectInstance = Instantiate(tmpGameObject, new Vector3(xPos, yPos, zPos), new Quaternion(xTilt, yTilt, 0, 1));
            gameObjectInstance.SetActive(true);
            yield return new WaitForSeconds(tmpSecondsToCreateNewModel);
        }
    }
}
