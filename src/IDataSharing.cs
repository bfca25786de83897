/*
 * Holds the score, life points and level that scripts share as static fields, and derives spawn
 * and despawn timings from the level. CalculateNumberOfLevels sets the level count and its
 * rounded-up half, and both timing formulas depend on these values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

internal interface IDataSharing {
    public static int currentScore;
    public static float currentLifePoints;
    public static int currentLevel;
    public static int totalNumberOfLevels;
    private static int halfOfTotalNumberOfLevels;

    public static float CalculateSecondsToWaitToCreateNewModel() {
        // Levels beyond half the total share the shortest wait: with 7 levels the half is 4, so
        // level 2 waits 0.25 s and levels 5 to 7 wait 0.125 s.
        return (
            currentLevel > halfOfTotalNumberOfLevels ?
            0.5f / halfOfTotalNumberOfLevels : 0.5f / currentLevel
        );
    }

    public static float CalculateSecondsToWaitToDestroyModel(GameObject tmpGameObject) {
        int fixedTimeValue = 10;
        // Health items start from 10 / 5 = 2 seconds and other models from 10, so at level 3 of 7
        // an enemy lasts 30 s.
        float result = tmpGameObject.CompareTag("Health") ? fixedTimeValue / 5 : fixedTimeValue;
        result = currentLevel <= halfOfTotalNumberOfLevels ? result * currentLevel : result * halfOfTotalNumberOfLevels;
        return result;
    }

    public static float CalculateDamageFactor() {
        int tmpNumber = 20; // (1-Health) modifier
        // Always returns 0.05.
        return (100f / tmpNumber) / 100;
    }

    public static void CalculateNumberOfLevels() {
        totalNumberOfLevels = SceneManager.sceneCountInBuildSettings - 1;
        halfOfTotalNumberOfLevels = RoundMyNumberInDividingBy2(totalNumberOfLevels);
    }

    /// <summary>
    /// Halves and rounds a remainder up: 7 gives 4.
    /// </summary>
    private static int RoundMyNumberInDividingBy2(int tmpNumber) {
        int remainder = tmpNumber % 2;
        int result = tmpNumber / 2;

        if (remainder >= 1) {
            result++;
        }
        return result;
    }
}
