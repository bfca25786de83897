/*
 * Gives the object a 3D audio source whose clip is chosen by the object's tag at start, and plays
 * that clip on request without restarting a sound that is already playing. Coins, enemies, walls
 * and the player each load a different clip from Resources, and an object with none of those tags
 * keeps a null clip.
 */
using UnityEngine;

public class CollidingSoundWithPlayer : MonoBehaviour {
    private AudioSource myAudioSource;
    private AudioClip myAudioClipModelsColliding;
    private AudioClip myAudioClipFallingFromSky;
    private const string filePathCoin = "Sounds/Player Hit Coin";
    private const string filePathEnemy = "Sounds/Player Hit Enemy";
    private const string filePathWall = "Sounds/Player Hit Wall";
    private const string filePathHealthPickup = "Sounds/Health Pickup";

    private void Start() {
        myAudioSource = gameObject.AddComponent<AudioSource>();
        myAudioSource.spatialBlend = 1; // 3D sound

        if (gameObject.CompareTag("Coin")) {
            myAudioClipModelsColliding = Resources.Load(filePathCoin) as AudioClip;
        } else if (gameObject.CompareTag("Enemy") || gameObject.CompareTag("Enemy2")) {
            myAudioClipModelsColliding = Resources.Load(filePathEnemy) as AudioClip;
        } else if (gameObject.CompareTag("Player")) {
            // The player's own clip is the health pickup sound, which plays when a health item is
            // collected.
            myAudioClipModelsColliding = Resources.Load(filePathHealthPickup) as AudioClip;
        } else if (gameObject.CompareTag("Wall")) {
            myAudioClipModelsColliding = Resources.Load(filePathWall) as AudioClip;
        }

        myAudioSource.clip = myAudioClipModelsColliding;
    }

    public void PlayMySound() {
        if (!myAudioSource.isPlaying) {
            myAudioSource.Play();
        }
    }
}
