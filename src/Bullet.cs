using UnityEngine;

/// <summary>
/// A pooled shell that flies along its direction until its lifetime is up
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField] private float speed = 20;
    [SerializeField] private float lifetime = 1;

    private Vector3 direction;
    private float timeAlive;

    public virtual void Fire(Vector3 dir)
    {
        direction = dir;
        timeAlive = 0;
    }

    protected virtual void Update()
    {
        transform.position += direction * speed * Time.deltaTime;

        // set it inactive so the pool can hand it out again
        timeAlive += Time.deltaTime;
        if (timeAlive >= lifetime)
        {
            gameObject.SetActive(false);
        }
    }
}
