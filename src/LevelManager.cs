using UnityEngine;

/// <summary>
/// Holds the level's objective, its camera and the packages still needed
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public enum LevelObjectives { None, PackagePickup }

    public LevelObjectives objective;
    public Camera levelCamera;
    public int pickupsNeeded;

    private void Awake()
    {
        Instance = this;
    }

    public void ObjectivePickupGet()
    {
        pickupsNeeded--;

        // the last package completes the level
        if (pickupsNeeded <= 0)
        {
            Debug.Log("Objective complete");
            GameManager.Instance.ReturnToMainMenu();
        }
    }
}
