// Stand-in for the Unity engine, written from its callers: objects and components.
using System.Collections;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only null is false here; in Unity a destroyed object also tests false.
    /// </summary>
    public static implicit operator bool(Object o) => !(o is null);

    // Copies name, tag, active state, transform and each component field by field
    public static GameObject Instantiate(GameObject original)
    {
        // Unlike Unity, the name gets no "(Clone)", the parent is kept and children are not
        // copied.
        GameObject copy = new(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        copy.components.Clear();
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform = copy.GetComponent<Transform>();
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        PlayerLoop.objects.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        if (value) PlayerLoop.AwakeAll();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => this.tag == tag;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)PlayerLoop.Find(GetType(), methodName).Invoke(this, null));
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Vector3 position
    {
        get => parent ? parent.position + parent.rotation * localPosition : localPosition;
        set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
    }

    public Quaternion rotation
    {
        get => parent ? parent.rotation * localRotation : localRotation;
        set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
    }

    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    /// <summary>
    /// Takes no path here, unlike Unity's Find, which follows names split by slashes.
    /// </summary>
    public Transform Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
}

// Moves at once, with no physics
public class Rigidbody : Component
{
    public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    public void MovePosition(Vector3 position) => transform.position = position;
    public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
}

// A sphere at the transform's position
public class Collider : Component
{
    public bool isTrigger, enabled = true;
    public float radius = 0.5f;
}

// A pinhole camera at its transform, on an 800x600 screen
public class Camera : Component
{
    public float fieldOfView = 60;

    public Ray ScreenPointToRay(Vector3 pixel)
    {
        float scale = MathF.Tan(fieldOfView * MathF.PI / 360) / 300;
        return new Ray(transform.position, transform.rotation * new Vector3((pixel.x - 400) * scale, (pixel.y - 300) * scale, 1));
    }
}

// A blank placeholder without samples
public class AudioClip : Object
{
    public float length;
}

// Plays nothing: it counts as playing for its clip's length while its object is active
public class AudioSource : Component
{
    public AudioClip clip;
    public float pitch = 1;
    private float playedAt = float.NegativeInfinity;

    public void Play() => playedAt = PlayerLoop.realTime;
    public bool isPlaying => clip && gameObject.activeInHierarchy && PlayerLoop.realTime - playedAt < clip.length;
}

public enum ParticleSystemStopBehavior { StopEmittingAndClear }

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = 0) => isPlaying = false;
}

public class TextMesh : Component
{
    public string text;
}

public class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

public class SerializeField : Attribute;

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}
