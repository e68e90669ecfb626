using UnityEngine;

/// <summary>
/// This is for the objective pickup to subtract from the total of pickups needed
/// </summary>
public class ObjectivePickup : PickupObject
{
    public override void PickupAction(Collider other)
    {
        // The package is counted and removed only while the level's objective is PackagePickup;
        // otherwise it stays active and can be touched again.
        bool isCorrectObjective = LevelManager.Instance.objective == LevelManager.LevelObjectives.PackagePickup;

        // change the level manager depending on the pickup objective
        if (isCorrectObjective)
        {
            LevelManager.Instance.ObjectivePickupGet();
            base.PickupAction(other);
        }
    }
}
