/*
 * Quits the application on the frame the Escape key is released.
 */
using UnityEngine;

internal interface IMyInput {
    public static void KeyboardEscapeButton() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
