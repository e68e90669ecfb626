/*
 * Drives the player tank: other code sets ForwardDirection and RotateDirection, and FixedUpdate
 * turns them into rigidbody rotation and movement while canMove is true. Entering a FireDamage
 * trigger stores it as the current fire, and Update drains health by its damage per second. When
 * health reaches zero, a death coroutine freezes the tank and reports to the game manager 2.5
 * seconds later. Both fire methods take bullets from the object pool and launch them from the
 * turret's fire location, and Reset restores health, movement and fire state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player tank handler
/// </summary>
public class TankBody : MonoBehaviour
{
    [SerializeField] private GameObject defaultBullet;
    [SerializeField] private GameObject secondaryBullet;

    [SerializeField] private Transform turret;
    [SerializeField] private Transform fireLocation;

    [SerializeField] private int maxShots;
    public int NumSecondaryShots;

    [SerializeField] private float rotateSpeed = 5;
    [SerializeField] private float movementSpeed = 5;

    private bool canMove = true;

    [SerializeField] private float maxHealth = 100;
    [SerializeField] private float health;
    
    private bool dying;
    private FireDamage currentFire;

    [SerializeField] private ParticleSystem fireEffect;
    [SerializeField] private ParticleSystem shootEffect;

    private Vector3 moveVelocity;

    [SerializeField] private PlayerSound sounds;

    public Transform Turret { get { return turret; } }
    public int MaxShots { get { return maxShots; } }


    private float rotateDirection;
    public float ForwardDirection { get; set; }

    public bool CanMove { get { return canMove; } }
    public float NormalizedHealth { get { return health / maxHealth; } }

    public float RotateSpeed
    {
        get
        {
            return rotateSpeed;
        }

        set
        {
            rotateSpeed = value;
        }
    }

    public float RotateDirection
    {
        get
        {
            return rotateDirection;
        }
        set
        {
            rotateDirection = value;
        }
    }

    [SerializeField] private Rigidbody rb;

    private void Awake()
    {
        // Both serialized references are replaced here, and fireLocation becomes the child named
        // FireLocation under the turret.
        rb = GetComponent<Rigidbody>();
        fireLocation = turret.transform.Find("FireLocation");

        // reset back to max health
        health = maxHealth;
        currentFire = null;      
    }

    private void Update()
    {
        if (!dying)
            UpdateHealth();

        // Other code adds to this public field with no limit, so it is clamped here each frame;
        // for example, 8 shots with maxShots 5 becomes 5.
        if (NumSecondaryShots > maxShots)
            NumSecondaryShots = maxShots;
    }

    private void FixedUpdate()
    {
        if(canMove) {
            // update the position and rotation of the tank at a constant fixed time
            Vector3 turnRotation = new Vector3(0, rotateSpeed, 0) * rotateDirection * Time.deltaTime;

            Quaternion deltaRotation = Quaternion.Euler(turnRotation);

            rb.MoveRotation(deltaRotation * rb.rotation);

            Vector3 movement = transform.forward * ForwardDirection * movementSpeed * Time.deltaTime;

            rb.MovePosition(transform.position + movement);
        }
    }

    private void UpdateHealth()
    {
        if (currentFire != null)
        {
            // Damage is scaled by frame time, so a fire dealing 10 per second empties 100 health
            // in about 10 seconds at any frame rate.
            health -= currentFire.DamagePerSecond * Time.deltaTime;
            health = Mathf.Clamp(health, 0, maxHealth);
            if (health <= 0)
            {
                // Death sets dying before its first yield, so Update stops calling this method and
                // the coroutine is started only once.
                StartCoroutine(Death());
            }
        }
    }

    public void TakeDamage(float damage)
    {
        if(health > 0)
        {
            health -= damage;
        }
    }

    public void UpdateAimDirection(Vector3 target)
    {
        target.Normalize();
        turret.transform.rotation = Quaternion.LookRotation(target);
    }

    public void FirePrimaryFire()
    {
        // Taking the turret-to-muzzle vector and zeroing y gives a horizontal firing direction. If
        // the pool has no free bullet, no sound, effect or shot happens.
        Vector3 dir = fireLocation.position - Turret.position;
        dir.y = 0;
        dir.Normalize();
        GameObject bullet = ObjectPoolManager.Instance.GetPooledObject(ObjectPoolManager.PoolTypes.BULLET);
        if (bullet)
        {
            Bullet bulletComponent = bullet.GetComponent<Bullet>();
            bullet.transform.position = fireLocation.position;
            bullet.SetActive(true);
            sounds.Shoot();
            shootEffect.Play();
            bulletComponent.Fire(dir);
        }
    }

    public void SecondaryFire()
    {
        if(NumSecondaryShots > 0 && secondaryBullet)
        {
            Vector3 dir = fireLocation.position - Turret.position;
            // Setting y before normalizing tilts the shot upward. A shot is used up only when a
            // pooled bullet was obtained.
            dir.y = 1.2f; //Arbitrary value to get the fire location above the ground
            dir.Normalize();
            GameObject bullet = ObjectPoolManager.Instance.GetPooledObject(ObjectPoolManager.PoolTypes.EXP_BULLETS);
            if (bullet)
            {
                ExpandingBullet bulletComponent = bullet.GetComponent<ExpandingBullet>();
                bullet.transform.position = fireLocation.position;
                bullet.SetActive(true);
                sounds.Shoot();
                shootEffect.Play();
                bulletComponent.Fire(dir);
                NumSecondaryShots--;
            }

        }
    }

    public void Reset()
    {
        Debug.Log("Player has reset");
        health = maxHealth;
        dying = false;
        canMove = true;
        currentFire = null;

        // StopEmittingAndClear also removes particles that are already alive, so no flames remain
        // after a reset.
        fireEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    private IEnumerator Death()
    {
        dying = true;
        canMove = false;
        yield return new WaitForSeconds(2.5f);
        GameManager.Instance.PlayerDeath();
    }

    private void OnTriggerEnter(Collider other)
    {
        FireDamage fire = other.GetComponent<FireDamage>();
        if(fire)
        {
            currentFire = fire;
            fireEffect.Play();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        FireDamage fire = other.GetComponent<FireDamage>();
        // Only leaving the tracked fire clears it. Entering a second fire replaces the first, and
        // leaving the first one afterwards does nothing.
        if(currentFire == fire)
        {
            currentFire = null;
            fireEffect.Stop();
        }
    }

    /// <summary>
    /// Pause the player so it can no longer move
    /// </summary>
    public void PausePlayer()
    {
        canMove = false;
    }

    public void UnpausePlayer()
    {
        // A tank that is dying stays unable to move after the game unpauses.
        canMove = !dying;
    }
}
