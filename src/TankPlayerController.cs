using UnityEngine;

/// <summary>
/// Controls the player input and gives directions to the "body" which contains
/// all player options to "fire" and interact with the envrioment
/// </summary>
public class TankPlayerController : MonoBehaviour
{
    public bool freeTurn;
    [SerializeField] private TankBody body;
    [SerializeField] private PlayerSound sounds;

    // Update is called once per frame
    void Update()
    {
        // All input, including aim and firing, is skipped while paused or dying.
        if (body.CanMove)
        {
            if (freeTurn)
            {
                UpdateRotation();
                UpdatePosition();
            }
            else
            {
                UpdatePosRot();
            }
            UpdateAim();
            // The previous Forward/RotateDirection values stay on the body while CanMove is false.
            CheckForFire();
        }
    }

    private void UpdateRotation()
    {
        //Turn the tank body
        float rotation = Input.GetAxis("Horizontal");

        body.RotateDirection = rotation;
    }

    private void UpdatePosition()
    {
        //Update Position of Tank
        float move = Input.GetAxis("Vertical");
        if(move != 0) 
        {
            sounds.MoveForward();
        }
        body.ForwardDirection = move;
    }

    private void UpdatePosRot()
    {
        float rotation = Input.GetAxis("Horizontal");
        float move = Input.GetAxis("Vertical");

        // In this mode the tank cannot turn on the spot; turning needs forward or backward input,
        // and the rolling sound is never triggered.
        if(move != 0)
        {
            body.RotateDirection = rotation;
            body.ForwardDirection = move;
        }
        else
        {
            body.RotateDirection = 0;
            body.ForwardDirection = 0;
        }
    }

    private void UpdateAim()
    {
        //Aim the turret +get direction towards where the player is aiming
        Plane playerPlane = new Plane(Vector3.up, body.Turret.position);
        Ray ray = LevelManager.Instance.levelCamera.ScreenPointToRay(Input.mousePosition);
        float hitDistance;

        // If the ray misses the plane, hitDistance is 0 and the target becomes the camera ray's
        // origin.
        playerPlane.Raycast(ray, out hitDistance);

        // Measured from the body position, not the turret, and then flattened to the ground plane.
        Vector3 target = ray.GetPoint(hitDistance) - body.transform.position;
        target.y = 0;
        body.UpdateAimDirection(target);       
    }
    
    private void CheckForFire()
    {
        //Fire
        bool fire1 = Input.GetButtonDown("Fire1");
        bool fire2 = Input.GetButtonDown("Fire2");

        // Primary fire takes priority if both buttons go down on the same frame.
        if (body && fire1)
        {
            body.FirePrimaryFire();
        }
        else if (body && fire2) {
            body.SecondaryFire();
        }
    }


}
