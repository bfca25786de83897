/*
 * Runs a level from the player's side. On wake it resets the shared score and life points, saves
 * the current level, and counts the coins under the coin parent as the target score. The trigger
 * handler reacts to coins, health items, enemies and walls by updating the shared values, labels,
 * slider, sounds and player color. Collecting every coin loads the next scene, or shows the win
 * screen on the last level, while life reaching zero shows a screen that reloads the level. Both
 * end states make the player kinematic.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreInfo : MonoBehaviour {
    public GameObject parentOfCoins;
    public GameObject endGameObject;
    public Slider healthSlider;
    public Button myResetButton;
    public Button myQuitButton;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI gameOverText;
    public TextMeshProUGUI myTextResetButton;
    private GameObject player;
    private int maxScore;
    private float damageAmount;
    private Material defaultPlayerMaterial;

    private void Awake() {
        IDataSharing.currentLevel = SceneManager.GetActiveScene().buildIndex;
        IDataSharing.currentScore = 0;
        IDataSharing.currentLifePoints = 100;
        // Because the save happens on wake, the menu's Continue starts at the level the player
        // last entered.
        AutoSaveCurrentLevel(IDataSharing.currentLevel);
        maxScore = parentOfCoins.transform.childCount;
        player = GameObject.FindGameObjectWithTag("Player");
        player.AddComponent<CollidingSoundWithPlayer>();
        // A copy of the player's starting material is kept so it can be restored after each color
        // flash.
        defaultPlayerMaterial = new Material(player.GetComponent<Renderer>().material);
        healthSlider.value = IDataSharing.currentLifePoints;
        myQuitButton.onClick.AddListener(() => {
            Application.Quit();
        });
    }

    private void Start() {
        Cursor.visible = false;
        endGameObject.SetActive(false);
        // The quit button appears only on touch devices with no mouse, and elsewhere Escape quits.
        myQuitButton.gameObject.SetActive(Input.touchSupported && !Input.mousePresent);
        damageAmount = IDataSharing.CalculateDamageFactor();
        countText.text = IDataSharing.currentScore.ToString() + " / " + maxScore.ToString();
        levelText.text = IDataSharing.currentLevel.ToString() + " / " + IDataSharing.totalNumberOfLevels.ToString();
    }

    private void Update() {
        IMyInput.KeyboardEscapeButton();
    }

    private void OnTriggerEnter(Collider other) {
        // The end of the level sets the player kinematic, and after that, contacts are ignored.
        if (!player.GetComponent<Rigidbody>().isKinematic) {
            // The touched flag stops a coin from scoring twice while it stays in the scene until
            // it leaves the camera view.
            if (other.gameObject.CompareTag("Coin") && !other.gameObject.GetComponent<CoinTouchedByPlayer>().GetCoinIsTouchedByPlayer()) {
                IDataSharing.currentScore++;
                countText.text = IDataSharing.currentScore.ToString() + " / " + maxScore.ToString();
                other.gameObject.GetComponent<CoinTouchedByPlayer>().SetCoinIsTouchedByPlayer(true);
                PlayMySound(other.gameObject);
                ChangeMyCoinColor(other.gameObject);

                if (IDataSharing.currentScore >= maxScore) {
                    int nextLevel = IDataSharing.currentLevel + 1;
                    // With 4 scenes the last level is index 3, so its next index, 4, is out of
                    // range and the win screen shows instead.
                    if (nextLevel < SceneManager.sceneCountInBuildSettings) {
                        SceneManager.LoadScene(nextLevel);
                    } else {
                        gameOverText.text = "YOU WON !!!";
                        myTextResetButton.text = "Start Over";
                        // Saving 0 makes the menu start over at level 1 with the Play label.
                        AutoSaveCurrentLevel(0);
                        player.GetComponent<Rigidbody>().isKinematic = true;
                        myResetButton.onClick.AddListener(() => {
                            SceneManager.LoadScene(0);
                        });
                        endGameObject.SetActive(true);
                        Cursor.visible = true;
                    }
                }
            } else if (other.gameObject.CompareTag("Health")) {
                // Each pickup adds 8 × 0.05 = 0.4 life points, capped at 100.
                IDataSharing.currentLifePoints += damageAmount * 8;
                IDataSharing.currentLifePoints = IDataSharing.currentLifePoints > 100 ? 100 : IDataSharing.currentLifePoints;
                PlayMySound(player);
                // Setting player color
                StartCoroutine(ChangeMyPlayerColor(Color.green));
            } else if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("Enemy2")) {
                // An Enemy hit costs 0.1 life points and an Enemy2 hit costs 0.2.
                IDataSharing.currentLifePoints -= other.gameObject.CompareTag("Enemy") ? damageAmount * 2 : damageAmount * 4;
                PlayMySound(other.gameObject);
                StartCoroutine(ChangeMyPlayerColor(Color.red));
            } else if (other.gameObject.CompareTag("Wall")) {
                PlayMySound(other.gameObject);
            }

            if (IDataSharing.currentLifePoints <= 0) {
                // Life is clamped at 0 so the slider never goes negative.
                IDataSharing.currentLifePoints = 0;
                player.GetComponent<Rigidbody>().isKinematic = true;
                myResetButton.onClick.AddListener(() => {
                    SceneManager.LoadScene(IDataSharing.currentLevel);
                });
                endGameObject.SetActive(true);
                Cursor.visible = true;
            }

            healthSlider.value = IDataSharing.currentLifePoints;
        }
    }

    private void PlayMySound(GameObject tmpGameObject) {
        // Unity's object test skips objects without the sound component.
        if (tmpGameObject.GetComponent<CollidingSoundWithPlayer>()) {
            tmpGameObject.GetComponent<CollidingSoundWithPlayer>().PlayMySound();
        }
    }

    public void ChangeMyCoinColor(GameObject tmpCoin) {
        tmpCoin.GetComponent<Renderer>().material.color = Color.gray;
    }

    public IEnumerator ChangeMyPlayerColor(Color tmpColor, float tmpSecondsToWait = 0.2f) {
        player.GetComponent<Renderer>().material.color = tmpColor;
        yield return new WaitForSeconds(tmpSecondsToWait);
        // Restoring the saved copy, rather than resetting the color, means overlapping flashes
        // still end on the starting material.
        player.GetComponent<Renderer>().material = defaultPlayerMaterial;
    }

    private void AutoSaveCurrentLevel(int currentLevel) {
        string destination = Application.persistentDataPath + "/" + "save.data";
        SaveData data = new SaveData(currentLevel);
        // Writes the level as invariant-culture digits, which HomeMenu parses back with the same
        // culture.
        File.WriteAllText(destination, data.currentLevel.ToString(CultureInfo.InvariantCulture));
    }
}
