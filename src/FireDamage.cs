using UnityEngine;

/// <summary>
/// A fire zone that burns the tank while it stays inside
/// </summary>
public class FireDamage : MonoBehaviour
{
    [SerializeField] private float damagePerSecond = 10;

    public float DamagePerSecond { get { return damagePerSecond; } }
}
