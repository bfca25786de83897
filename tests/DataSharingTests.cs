/*
 * Checks IDataSharing's level-based timing rules. Check fakes a build list with one more entry
 * than the number of levels, so the level total comes out right. It then compares, for one current
 * level, the interval between new models and the lifetimes of Enemy2 and Health models.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataSharingTests {
    private static void Check(int levels, int level, float interval, float enemyLife, float healthLife) {
        // The extra no-op entry stands for the menu scene.
        SceneManager.buildSettings = Enumerable.Repeat<Action>(() => { }, levels + 1).ToList();
        IDataSharing.CalculateNumberOfLevels();
        IDataSharing.currentLevel = level;
        Assert.Equal(levels, IDataSharing.totalNumberOfLevels);
        Assert.Equal(interval, IDataSharing.CalculateSecondsToWaitToCreateNewModel(), 4);
        Assert.Equal(enemyLife, IDataSharing.CalculateSecondsToWaitToDestroyModel(new GameObject { tag = "Enemy2" }));
        Assert.Equal(healthLife, IDataSharing.CalculateSecondsToWaitToDestroyModel(new GameObject { tag = "Health" }));
    }

    [Fact]
    public void RulesFollowTheLevelUpToTheHalfwayLevel() {
        Assert.Equal(0.05f, IDataSharing.CalculateDamageFactor(), 4);
        Check(10, 2, 0.25f, 20, 4);
        Check(10, 5, 0.1f, 50, 10);
        Check(10, 8, 0.1f, 50, 10);
        Check(1, 1, 0.5f, 10, 2);
        Check(3, 3, 0.25f, 20, 4);
    }
}
