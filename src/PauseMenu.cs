/*
 * Toggles pause with the Cancel button by showing the pause canvas, freezing time, stopping the
 * player's tank and switching mixer snapshots, and unpausing reverses each of these steps. Buttons
 * on the canvas call the public methods.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private AudioMixerSnapshot pauseSnapShot;
    [SerializeField] private AudioMixerSnapshot unPauseSnapShot;

    [SerializeField] private GameObject pauseMenuCanvas;

    private bool isPaused;

    private bool canPause;

    public bool CanPause { get { return canPause; } set { canPause = value; } }

    private void Update()
    {
        // if player presses escape, pause and set time to 0
        if (Input.GetButtonDown("Cancel"))
        {
            // Update still runs when the time scale is zero, so the same button also unpauses.
            Pause(!isPaused);

            Debug.Log(isPaused);
        }
    }

    private void Pause(bool pause)
    {
        isPaused = pause;

        pauseMenuCanvas.SetActive(pause);

        if(isPaused)
        {
            GameManager.Instance.PlayerCharacterGO.GetComponent<TankBody>().PausePlayer();
            Time.timeScale = 0f;
            pauseSnapShot.TransitionTo(0.1f);
        }
        else
        {
            GameManager.Instance.PlayerCharacterGO.GetComponent<TankBody>().UnpausePlayer();
            Time.timeScale = 1.0f;
            unPauseSnapShot.TransitionTo(0.1f);
        }        
    }

    // Resume the game if paused
    public void ReturnButton()
    {
        Pause(!isPaused);
    }

    // Show options menu
    public void OptionsButton()
    {
        GameManager.Instance.ShowOptions(true);
    }

    // Return back to the main menu
    public void MenuButton()
    {
        // Unpausing first puts the time scale back to 1 and re-enables the player before the game
        // manager takes over for the main menu.
        Pause(false);
        GameManager.Instance.ReturnToMainMenu();
    }
}
