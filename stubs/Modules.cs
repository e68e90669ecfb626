// Stand-in for the Unity engine, written from its callers: audio mixer, UI controls, scene loading.
namespace UnityEngine.Audio
{
    // Mixes nothing: it holds the exposed parameters and the current snapshot
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new();

        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach) => audioMixer.currentSnapshot = this;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        private float current;

        public readonly SliderEvent onValueChanged = new();

        public class SliderEvent : List<Action<float>>
        {
            public void AddListener(Action<float> call) => Add(call);
        }

        // A change calls the listeners
        public float value
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                onValueChanged.ForEach(call => call(value));
            }
        }
    }

    // Its clicks are the host's calls to the menu's methods
    public class Button : Component;
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // No scene files exist: loading records the scene asked for
    public static class SceneManager
    {
        private static string active = "";

        public static void LoadScene(string sceneName) => active = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
