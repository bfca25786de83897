/// <summary>
/// Wraps the level number that is written to and read from save.data.
/// </summary>
[System.Serializable]
public class SaveData {
    public int currentLevel;

    public SaveData(int currentLevel) {
        this.currentLevel = currentLevel;
    }
}
