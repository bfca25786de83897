/*
 * Sets up the start menu: it counts the levels, reads the saved level from save.data in the
 * persistent data folder, and labels the start button Continue when that level is above 1 and Play
 * otherwise. The start button loads the saved scene by build index, and the quit button and the
 * Escape key close the application.
 */
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeMenu : MonoBehaviour {
    public Button myStartButton;
    public Button myQuitButton;
    public TextMeshProUGUI myStartButtonText;

    private void Start() {
        IDataSharing.CalculateNumberOfLevels();
        IDataSharing.currentLevel = SceneManager.GetActiveScene().buildIndex;
        int continueNextLevelIndex = readSavedData();

        // A missing or unparsable save gives 0, and a finished game saves 0, so both cases start
        // at level 1.
        if (continueNextLevelIndex == 0) {
            continueNextLevelIndex = 1;
        }
        myStartButtonText.text = continueNextLevelIndex > 1 ? "Continue" : "Play";

        Cursor.visible = true;
        myStartButton.onClick.AddListener(() => {
            SceneManager.LoadScene(continueNextLevelIndex);
        });

        myQuitButton.onClick.AddListener(() => {
            Application.Quit();
        });
    }

    private void Update() {
        IMyInput.KeyboardEscapeButton();
    }

    private int readSavedData() {
        int result = 0;
        if (File.Exists(Application.persistentDataPath + "/save.data")) {
            string content = File.ReadAllText(Application.persistentDataPath + "/save.data");
            int savedLevel;
            if (int.TryParse(content.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out savedLevel)) {
                SaveData saveData = new SaveData(savedLevel);
                result = saveData.currentLevel;
            }
        }
        return result;
    }
}
