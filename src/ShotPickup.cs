using UnityEngine;

/// <summary>
/// This is for the shot pickup to handle the player interaction with the 
/// secondary shot pickup
/// </summary>
public class ShotPickup : PickupObject
{
    [SerializeField] private int shotIncrease;
    public override void PickupAction(Collider other)
    {
        // get the tank body for player and incrament it by the shot increase if the player is not at max shots
        TankBody otherBody = other.GetComponent<TankBody>();
        
        // The check is made before adding, so the count can go above MaxShots; TankBody.Update
        // clamps it back on its next frame.
        if(otherBody.NumSecondaryShots < otherBody.MaxShots)
        {
            otherBody.NumSecondaryShots += shotIncrease;
            base.PickupAction(other);
        }        
    }
}
