using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the player tank sounds
/// </summary>
public class PlayerSound : MonoBehaviour
{
    [SerializeField] private AudioClip[] shotClips;

    [SerializeField] private AudioClip rolling;
    [SerializeField] private AudioClip turning;

    [SerializeField] private AudioSource shootSource;
    [SerializeField] private AudioSource moveSource;

    private bool playingSound;
    public void Shoot()
    {
        // get random clip and play it for the shot
        var clipNum = Random.Range(0, shotClips.Length);

        // to give a little varity to the shot sound, pitch will be altered with a range
        var pitch = Random.Range(0.5f, 1.2f);

        shootSource.clip = shotClips[clipNum];
        shootSource.pitch = pitch;
        shootSource.Play();
    }

    /// <summary>
    /// Updates the move source with rolling sound
    /// </summary>
    public void MoveForward()
    {
        // The flag stops the clip from restarting every frame while movement is held; it is reset
        // after one full clip length.
        if (!playingSound) {
            playingSound = true;
            moveSource.clip = rolling;
            moveSource.Play();

            // Start count down so sound does not look like it looped before playing (would usally have heard it twice before)
            StartCoroutine(ClipCountdown(rolling));
        }
    }

    /// <summary>
    /// Determines how long the clip has left to meet its end
    /// </summary>
    /// <param name="clip"></param>
    /// <returns></returns>
    private IEnumerator ClipCountdown(AudioClip clip)
    {
        // WaitForSeconds uses scaled time, so this wait does not progress while timeScale is 0.
        yield return new WaitForSeconds(clip.length);
        playingSound = false;
    }
}
