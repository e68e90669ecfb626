/*
 * Plays a sound when a Player-tagged collider enters the trigger, then runs the overridable pickup
 * action. The base action disables the collider so the pickup cannot trigger again, and
 * deactivates the object 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to handle interaction between the player and other pickups
/// </summary>
public class PickupObject : MonoBehaviour
{
    [SerializeField] private AudioSource pickupSound;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            pickupSound.Play();
            PickupAction(other);
        }
    }

    public virtual void PickupAction(Collider other)
    {
        GetComponent<Collider>().enabled = false;
        StartCoroutine(WaitForSound());
    }

    private IEnumerator WaitForSound()
    {
        yield return new WaitForSeconds(1.5f);

        gameObject.SetActive(false);
    }
}
