/*
 * Runs the game from the console: the top-level code starts the host, prints the menu's state,
 * then passes each input line to Host.Run and prints the reply. Start registers scene builders as
 * the build list and runs one frame, so the queued menu is actually built. Run turns a command
 * into a click, a released key, a teleport, a wait or touch input. It then steps the engine one
 * frame, or as many as a wait needs, and answers with Show's snapshot. The builders store what
 * they create in static fields that Run and Show read, and any field a newly loaded scene does not
 * set keeps pointing at a destroyed object from an earlier scene.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Host.Start();
Console.WriteLine(Host.Show());
// Reading stops at the end of input, or once a script has set quitRequested during a frame.
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;) {
    Console.WriteLine(Host.Run(line));
}

/// <summary>
/// Plays the host's part: builds the menu and level scenes as the engine's scene files would hold
/// them, and turns typed commands into what a player does.
/// </summary>
public static class Host {
    public static GameObject player, myCamera, endScreen, passage;
    public static Button startButton, quitButton, resetButton;
    public static TextMeshProUGUI startText, countText, levelText, gameOverText, resetText;
    public static Slider healthSlider;

    public static void Start() {
        // Index 0 is the menu and 1 to 3 are levels; each entry rebuilds its scene from nothing
        // when loaded, so three identical level entries give three fresh levels.
        SceneManager.buildSettings = new() { Menu, Level, Level, Level };
        // Steps fine enough that the player moved onto a falling model still touches it.
        Time.deltaTime = 0.005f;
        SceneManager.LoadScene(0);
        // LoadScene only queued index 0; this frame builds the menu, wakes its scripts and runs
        // their Start and Update.
        Engine.Frame();
    }

    public static string Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command except wait advances exactly one frame, so a trigger, key or click it
        // causes is already reflected in the reply.
        int frames = 1;
        switch (words.FirstOrDefault()) {
            case "click":
                // Any word other than start or quit picks the reset button.
                Button button = words[1] == "start" ? startButton : words[1] == "quit" ? quitButton : resetButton;
                // A button from an unloaded scene is destroyed and tests false, and one under a
                // hidden parent is inactive; either way the click does nothing.
                if (button && button.gameObject.activeInHierarchy) {
                    button.onClick.Invoke();
                }
                break;
            case "key":
                // Only Escape exists in KeyCode here, matched in any letter case; any other name
                // makes Enum.Parse throw.
                Input.ReleaseKey(Enum.Parse<KeyCode>(words[1], true));
                break;
            case "move":
                Move(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])));
                break;
            case "goto":
                // Picks the first active object with the tag, in creation order, so with two coins
                // it is the one at x 0; an unknown tag leaves the player where it is.
                GameObject target = GameObject.FindGameObjectWithTag(words[1]);
                if (target) {
                    Move(target.transform.position);
                }
                break;
            case "wait":
                // Seconds become frames at the 0.005 step set in Start: wait 1.2 runs 240 frames,
                // and wait 0.002 rounds to none.
                frames = (int)Math.Round(Number(words[1]) / Time.deltaTime);
                break;
            case "touch":
                Input.touchSupported = true;
                Input.mousePresent = false;
                break;
            default:
                // An empty or unknown line runs no frame and returns only this help text.
                return "commands: click start|quit|reset, key escape, move X Y Z, goto TAG, wait SECONDS, touch";
        }
        for (int i = 0; i < frames; i++) {
            Engine.Frame();
        }
        return Show();
    }

    public static string Show() {
        string file = Application.persistentDataPath + "/save.data";
        string seen = SceneManager.GetActiveScene().buildIndex == 0 ? "start button " + startText.text
            : $"count {countText.text} | level {levelText.text} | health {healthSlider.value:0.##}"
            + $" | end screen {(endScreen.activeSelf ? $"shown: {gameOverText.text} [{resetText.text}]" : "hidden")}"
            + $" | quit button {(quitButton.gameObject.activeSelf ? "shown" : "hidden")}"
            + $" | player {ColorName(player.GetComponent<Renderer>().material.color)} |"
            + string.Concat(new[] { "Coin", "Enemy", "Enemy2", "Health" }.Select(t => $" {t} {GameObject.FindGameObjectsWithTag(t).Length}"));
        // Clips pile up in AudioSource.started over the frames; clearing after reading means each
        // reply lists only the sounds since the previous one.
        string sounds = string.Join(", ", AudioSource.started);
        AudioSource.started.Clear();
        return $"scene {SceneManager.GetActiveScene().buildIndex} | {seen} | cursor {(Cursor.visible ? "shown" : "hidden")}"
            + $" | sounds: {sounds} | save.data: {(File.Exists(file) ? File.ReadAllText(file) : "none")}";
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on any machine locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static string ColorName(Color color) {
        // Only exact matches get a name; any other colour prints as its record text.
        return color == Color.red ? "red" : color == Color.green ? "green" : color == Color.white ? "white" : color.ToString();
    }

    private static void Move(Vector3 position) {
        player.transform.position = position;
        // From a little behind and above, so a coin under the player stays in view.
        myCamera.transform.position = position + new Vector3(0, 2, -6);
    }

    private static void Menu() {
        var menu = new GameObject("Home Menu").AddComponent<HomeMenu>();
        menu.myStartButton = startButton = Make<Button>("Start Button");
        menu.myStartButtonText = startText = Make<TextMeshProUGUI>("Start Button Text", startButton.gameObject);
        menu.myQuitButton = quitButton = Make<Button>("Quit Button");
    }

    private static void Level() {
        myCamera = Place("Main Camera", "MainCamera", default, Vector3.one);
        myCamera.AddComponent<Camera>();
        player = Place("Player", "Player", new Vector3(0, 1, 0), Vector3.one);
        player.AddComponent<BoxCollider>();
        // The engine moves only bodies that use gravity, so the player stays exactly where Move
        // puts it.
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<Renderer>();
        // Puts the camera at (0, 3, -6), its offset from the player's start.
        Move(player.transform.position);

        var coins = new GameObject("Coins");
        // Two trigger coins at x 0 and 5, ten ahead of the player, under the one parent that
        // ScoreInfo is given.
        foreach (var x in new[] { 0, 5 }) {
            var coin = Place("Coin", "Coin", new Vector3(x, 1, 10), Vector3.one, coins);
            coin.AddComponent<BoxCollider>().isTrigger = true;
            coin.AddComponent<Renderer>();
            coin.AddComponent<CoinTouchedByPlayer>();
        }
        // A falling model of scale 1 overlaps this box once its y is below 1, half of the ground's
        // height of 1 plus its own.
        Place("Ground", "Ground", default, new Vector3(100, 1, 100)).AddComponent<BoxCollider>();

        // The roof sits at height 60; CreatingModelsUnderRoof gets the roof itself and the three
        // inactive templates.
        var roof = Place("Roof", "Untagged", new Vector3(0, 60, 0), new Vector3(100, 1, 100)).AddComponent<CreatingModelsUnderRoof>();
        roof.myRoofModel = roof.gameObject;
        roof.myEnemyModel = Model("Enemy");
        roof.myEnemyModel2 = Model("Enemy2");
        roof.myHealthModel = Model("Health");
        // Added to the template, so every copy made from it carries HealthHitPlayer too.
        roof.myHealthModel.AddComponent<HealthHitPlayer>();

        Dress("Labyrinth", new Vector3(1, 2, 8), new Vector3(20, 1, 20), new Vector3(25, 1, 20));
        Dress("Borders", new Vector3(100, 4, 1), new Vector3(0, 2, 50), new Vector3(0, 2, -50));
        Dress("Stairs", new Vector3(4, 1, 2), new Vector3(-30, 0.5f, 20), new Vector3(-30, 1, 22));

        passage = Place("Hidden Passage", "Untagged", new Vector3(-20, 1, 0), new Vector3(2, 2, 2));
        passage.AddComponent<BoxCollider>();
        // The second box is a trigger of size 2 on a scale of 2, so it reaches 2.5 from the centre
        // for the player (1 + 4, halved): x -18.2 is inside, x 0 is not.
        var around = passage.AddComponent<BoxCollider>();
        around.isTrigger = true;
        around.size = new Vector3(2, 2, 2);
        passage.AddComponent<HiddenPassage>();

        var score = player.AddComponent<ScoreInfo>();
        score.parentOfCoins = coins;
        score.countText = countText = Make<TextMeshProUGUI>("Count Text");
        score.levelText = levelText = Make<TextMeshProUGUI>("Level Text");
        score.healthSlider = healthSlider = Make<Slider>("Health Slider");
        healthSlider.maxValue = 100;
        // Each level has its own quit button, which replaces the menu's one in the static field.
        score.myQuitButton = quitButton = Make<Button>("Quit Button");
        score.endGameObject = endScreen = new GameObject("End Screen");
        score.gameOverText = gameOverText = Make<TextMeshProUGUI>("Game Over Text", endScreen);
        gameOverText.text = "GAME OVER";
        score.myResetButton = resetButton = Make<Button>("Reset Button", endScreen);
        score.myTextResetButton = resetText = Make<TextMeshProUGUI>("Reset Button Text", resetButton.gameObject);
        resetText.text = "Restart";
        // Hidden from the start, so its reset button counts as inactive and ignores clicks until
        // the end screen is shown.
        endScreen.SetActive(false);
    }

    /// <summary>
    /// A null parent leaves the object at the root.
    /// </summary>
    private static GameObject Place(string name, string tag, Vector3 position, Vector3 scale, GameObject parent = null) {
        var item = new GameObject(name) { tag = tag };
        item.transform.position = position;
        item.transform.localScale = scale;
        item.transform.SetParent(parent?.transform);
        return item;
    }

    private static T Make<T>(string name, GameObject parent = null) where T : Component, new() {
        return Place(name, "Untagged", default, Vector3.one, parent).AddComponent<T>();
    }

    // An inactive template that CreatingModelsUnderRoof copies.
    private static GameObject Model(string tag) {
        var model = Place(tag, tag, default, Vector3.one);
        model.AddComponent<BoxCollider>().isTrigger = true;
        model.AddComponent<Rigidbody>();
        model.AddComponent<Renderer>();
        model.AddComponent<ModelHitsGround>();
        // Inactive, so the template neither falls nor counts under its tag; Instantiate copies
        // activeSelf, so copies also start inactive.
        model.SetActive(false);
        return model;
    }

    // A parent tagged Labyrinth, Borders or Stairs, with SettingTags over its children.
    private static void Dress(string tag, Vector3 scale, params Vector3[] positions) {
        // Parts are created untagged and with no collider; the tests expect tags and colliders on
        // them once the level runs.
        var parent = Place(tag, tag, default, Vector3.one);
        parent.AddComponent<SettingTags>().parentGameObject = parent;
        foreach (var position in positions) {
            Place(tag + " Part", "Untagged", position, scale, parent);
        }
    }
}
