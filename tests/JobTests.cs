/*
 * Each test gets a fresh Host.Start with the save file in a new temporary folder, the quit flag
 * cleared and mouse input restored, because Host, Engine and Application keep static state between
 * tests, which the assembly runs one at a time. Run feeds command lines to Host.Run and keeps only
 * the last reply, which tests search for sounds and colours. Scene and Count read engine state
 * directly. Several tests write the save file or set IDataSharing fields partway through to reach
 * a state quickly, then call Host.Start to reload the menu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// What a player does in the game, through the scenes that example/ builds, driven as its commands do.
public class JobTests {
    private readonly string save;

    public JobTests() {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        save = Application.persistentDataPath + "/save.data";
        Application.quitRequested = false;
        Input.touchSupported = false;
        Input.mousePresent = true;
        Host.Start();
    }

    private static string Run(params string[] lines) {
        string shown = null;
        foreach (var line in lines) {
            shown = Host.Run(line);
        }
        return shown;
    }

    private static int Scene() => SceneManager.GetActiveScene().buildIndex;

    private static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    [Fact]
    public void MenuOpensWithPlayOrContinueFromTheSave() {
        // null writes nothing, so the fresh folder has no save; of the contents tried, only "2"
        // gives Continue.
        foreach (var (content, text) in new[] { (null, "Play"), ("0", "Play"), ("1", "Play"), ("two", "Play"), ("2", "Continue") }) {
            if (content != null) {
                File.WriteAllText(save, content);
            }
            // Hidden first, so the assert proves the menu shows the cursor.
            Cursor.visible = false;
            Host.Start();
            Assert.Equal(text, Host.startText.text);
            Assert.True(Cursor.visible);
            // Four build entries, less the menu, give 3.
            Assert.Equal(3, IDataSharing.totalNumberOfLevels);
        }
    }

    [Fact]
    public void StartLoadsTheSavedLevelOrTheFirst() {
        Run("click start");
        Assert.Equal(1, Scene());
        // A saved 3 makes start open scene 3 directly.
        File.WriteAllText(save, "3");
        Host.Start();
        Run("click start");
        Assert.Equal(3, Scene());
    }

    [Fact]
    public void QuitButtonsAndEscapeEndTheProgram() {
        Run("click quit");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        Run("key escape");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        // In a level, the quit button starts hidden, so escape is the only way out there.
        Run("click start");
        Assert.False(Host.quitButton.gameObject.activeSelf);
        Assert.False(Application.quitRequested);
        Run("key escape");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        // With touch and no mouse, the level's quit button is shown and clickable.
        Run("touch");
        Host.Start();
        Run("click start", "click quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelOpensWithItsCountsAndSavesItsIndex() {
        Run("click start");
        Assert.Equal(0, IDataSharing.currentScore);
        Assert.Equal(100, Host.healthSlider.value);
        // Coins are counted against the two in the level, and the level against the three levels.
        Assert.Equal("0 / 2", Host.countText.text);
        Assert.Equal("1 / 3", Host.levelText.text);
        Assert.False(Host.endScreen.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal("1", File.ReadAllText(save));
    }

    [Fact]
    public void CoinCountsOnceGreysAndPlaysItsSound() {
        Run("click start");
        var coin = GameObject.FindGameObjectWithTag("Coin");
        // goto moves onto the coin at (0, 1, 10); the one frame that follows fires the overlap,
        // counts it and plays the sound.
        Assert.Contains("sounds: Player Hit Coin |", Run("goto Coin"));
        Assert.Equal("1 / 2", Host.countText.text);
        Assert.Equal(Color.gray, coin.GetComponent<Renderer>().material.color);
        // Stepping off and back onto the same coin counts and sounds nothing more.
        Assert.Contains("sounds:  |", Run("move 0 1 5", "goto Coin"));
        Assert.Equal("1 / 2", Host.countText.text);
    }

    [Fact]
    public void TouchedCoinGoesOnceOutOfView() {
        Run("click start", "goto Coin");
        var coins = GameObject.FindGameObjectsWithTag("Coin");
        Assert.True(coins[0]);
        // The camera ends up at z 24, past both coins at z 10, so neither is in view; only the
        // touched one is removed.
        Run("move 0 1 30");
        Assert.False(coins[0]);
        Assert.True(coins[1]);
    }

    [Fact]
    public void LastCoinLoadsTheNextLevelAndWinsOnTheLast() {
        // After the first coin goes, goto reaches the second; wait 0.02 adds four frames for the
        // next scene to load.
        Run("click start", "goto Coin", "move 0 1 30", "goto Coin", "wait 0.02");
        Assert.Equal(2, Scene());
        File.WriteAllText(save, "3");
        Host.Start();
        Run("click start", "goto Coin", "move 0 1 30", "goto Coin");
        Assert.Equal("YOU WON !!!", Host.gameOverText.text);
        Assert.Equal("Start Over", Host.resetText.text);
        // Winning resets the save to 0, so the menu then offers Play.
        Assert.Equal("0", File.ReadAllText(save));
        Assert.True(Host.endScreen.activeSelf);
        Assert.True(Cursor.visible);
        // After the game ends, enemies neither sound nor hurt.
        Assert.Contains("sounds:  |", Run("goto Enemy"));
        Assert.Equal(100, Host.healthSlider.value);
        Run("click reset");
        Assert.Equal(0, Scene());
        Assert.Equal("Play", Host.startText.text);
    }

    [Fact]
    public void EnemiesHurtFlashRedAndKillAtZero() {
        // Collecting a coin first starts a wave, so there are enemies to reach.
        Run("click start", "goto Coin");
        string shown = Run("goto Enemy");
        // An Enemy costs 0.1 here and an Enemy2 0.2: 100, then 99.9, then 99.7.
        Assert.Equal(99.9f, Host.healthSlider.value, 3);
        Assert.Contains("player red", shown);
        Assert.Contains("sounds: Player Hit Enemy |", shown);
        // The red flash is over within 0.3 s, which is 60 frames.
        Assert.Contains("player white", Run("wait 0.3"));
        Run("goto Enemy2");
        Assert.Equal(99.7f, Host.healthSlider.value, 3);
        // 0.1 left means one Enemy hit reaches 0 and ends the game.
        IDataSharing.currentLifePoints = 0.1f;
        Run("goto Enemy");
        Assert.Equal(0, Host.healthSlider.value);
        Assert.True(Host.endScreen.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Contains("sounds:  |", Run("goto Enemy2"));
        // Reset after a loss reloads the same level at full health, where a win returns to the
        // menu.
        Run("click reset");
        Assert.Equal(1, Scene());
        Assert.Equal(100, Host.healthSlider.value);
    }

    [Fact]
    public void HealthPickupHealsUpToFullFlashesGreenAndGoes() {
        Run("click start", "goto Coin");
        var pickup = GameObject.FindGameObjectWithTag("Health");
        IDataSharing.currentLifePoints = 50;
        string shown = Run("goto Health");
        // One pickup heals 50 to 50.4 and is destroyed.
        Assert.Equal(50.4f, Host.healthSlider.value, 3);
        Assert.Contains("player green", shown);
        Assert.Contains("sounds: Health Pickup |", shown);
        Assert.False(pickup);
        IDataSharing.currentLifePoints = 99.8f;
        Run("wait 0.5", "goto Health");
        // Healing from 99.8 stops at 100, the slider's maxValue.
        Assert.Equal(100, Host.healthSlider.value);
    }

    [Fact]
    public void WallPlaysItsSound() {
        // goto finds a Wall only because the labyrinth parts are tagged Wall once the level runs.
        Assert.Contains("sounds: Player Hit Wall |", Run("click start", "goto Wall"));
    }

    [Fact]
    public void EachScoreChangeStartsAWaveUnderTheRoof() {
        // With no score change, no wave comes even after 200 frames.
        Run("click start", "wait 1");
        Assert.Equal(0, Count("Enemy"));
        Run("goto Coin", "move 0 1 -70", "wait 1.2");
        // One coin brings three of each model after 1.2 s, placed within ±45 on x and z.
        Assert.Equal(3, Count("Enemy"));
        Assert.Equal(3, Count("Enemy2"));
        Assert.Equal(3, Count("Health"));
        foreach (var model in GameObject.FindGameObjectsWithTag("Health")) {
            Assert.InRange(model.transform.position.x, -45, 45);
            Assert.InRange(model.transform.position.z, -45, 45);
        }
        // After 8.9 s more, the count reaches 20 Enemy and 10 Enemy2.
        Run("wait 8.9");
        Assert.Equal(20, Count("Enemy"));
        Assert.Equal(10, Count("Enemy2"));
    }

    [Fact]
    public void LandedModelsGoAfterTheirLifetime() {
        foreach (var (tag, lifetime) in new[] { ("Enemy", "wait 9.9"), ("Health", "wait 1.9") }) {
            Host.Start();
            Run("click start", "goto Coin", "move 0 1 -70");
            var model = GameObject.FindGameObjectWithTag(tag);
            // Models appear between heights 10 and 58, under the roof at 60.
            Assert.InRange(model.transform.position.y, 10, 58);
            // Steps until the model's y drops below 1, where it first overlaps the ground.
            while (model.transform.position.y >= 1) {
                Engine.Frame();
            }
            // The model still exists just under its lifetime after landing (10 s for Enemy, 2 s
            // for Health) and is gone 0.2 s later.
            Run(lifetime);
            Assert.True(model);
            Run("wait 0.2");
            Assert.False(model);
        }
    }

    [Fact]
    public void HiddenPassageOpensWhileThePlayerIsInside() {
        Run("click start");
        var solid = Host.passage.GetComponent<BoxCollider>();
        // x -18.2 is inside the passage's trigger box; while the player stays there, the solid box
        // turns into a trigger, and it turns back once the player leaves.
        Run("move -18.2 1 0");
        Assert.True(solid.isTrigger);
        Run("move 0 1 0");
        Assert.False(solid.isTrigger);
    }

    [Fact]
    public void LevelDressingGivesChildrenCollidersTagsAndSounds() {
        Run("click start");
        foreach (Transform wall in GameObject.FindGameObjectWithTag("Labyrinth").transform) {
            // Labyrinth parts get a convex trigger MeshCollider, the Wall tag and a wall sound;
            // Borders parts are Walls with sound, Stairs parts are Ground without.
            Assert.True(wall.GetComponent<MeshCollider>().convex && wall.GetComponent<MeshCollider>().isTrigger);
            Assert.Equal("Wall", wall.gameObject.tag);
            Assert.NotNull(wall.GetComponent<CollidingSoundWithPlayer>());
        }
        foreach (var (parent, tag, sound) in new[] { ("Borders", "Wall", true), ("Stairs", "Ground", false) }) {
            foreach (Transform child in GameObject.FindGameObjectWithTag(parent).transform) {
                Assert.True(child.GetComponent<BoxCollider>().isTrigger);
                Assert.Equal(tag, child.gameObject.tag);
                Assert.Equal(sound, child.GetComponent<CollidingSoundWithPlayer>() != null);
            }
        }
    }
}
