using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Holds the main mixer for the options menu
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    [SerializeField] private AudioMixer mainMixer;

    public AudioMixer MainMixer { get { return mainMixer; } }

    private void Awake()
    {
        Instance = this;
    }
}
