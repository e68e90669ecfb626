using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles the player, the options menu and leaving the level
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    [SerializeField] private GameObject playerCharacter;
    [SerializeField] private OptionsMenu optionsMenu;
    [SerializeField] private string mainMenuScene = "MainMenu";

    public GameObject PlayerCharacterGO { get { return playerCharacter; } }

    private void Awake()
    {
        Instance = this;
    }

    public void ShowOptions(bool show)
    {
        optionsMenu.gameObject.SetActive(show);

        // show the saved settings when the menu opens
        if (show)
        {
            optionsMenu.LoadSettings();
        }
    }

    public void ReturnToMainMenu()
    {
        SceneManager.LoadScene(mainMenuScene);
    }

    public void PlayerDeath()
    {
        playerCharacter.GetComponent<TankBody>().Reset();
    }
}
