using UnityEngine;

/// <summary>
/// A secondary shell that grows as it flies
/// </summary>
public class ExpandingBullet : Bullet
{
    [SerializeField] private float growRate = 1;

    public override void Fire(Vector3 dir)
    {
        base.Fire(dir);
        // a pooled shell comes back grown, so each shot starts at normal size
        transform.localScale = Vector3.one;
    }

    protected override void Update()
    {
        base.Update();
        transform.localScale += Vector3.one * growRate * Time.deltaTime;
    }
}
