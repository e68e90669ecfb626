// Stand-in for the Unity host: builds what the level's scene would hold, serialized fields set by name.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static ObjectPoolManager;

public static class Level
{
    public static GameObject Player, PauseCanvas, Options;
    public static PauseMenu Pause;
    public static OptionsMenu OptionsMenu;
    public static Slider[] Sliders;
    public static AudioMixer Mixer;
    public static TextMesh DepotText;
    public static readonly Dictionary<string, GameObject> Triggers = new();
    // The sounds and effects, by name
    public static readonly List<(string name, Func<bool> playing)> Effects = new();

    public static void Build()
    {
        // Reset and clear before building: Effects holds closures over the last build's sources,
        // and a test may call Build more than once in a run.
        PlayerLoop.Reset();
        Effects.Clear();
        SceneManager.LoadScene("Level");

        Player = new GameObject("Player") { tag = "Player" };
        Player.AddComponent<Rigidbody>();
        Player.AddComponent<Collider>().radius = 1;
        GameObject turret = Place(new GameObject("Turret"), 0, 1, 0, Player);
        Place(new GameObject("FireLocation"), 0, 0, 1.5f, turret);
        PlayerSound sounds = Set(Player.AddComponent<PlayerSound>(), "shotClips", new[] { Clip(0.5f), Clip(0.5f) }, "rolling", Clip(1),
            "shootSource", Sound(Player, "shot", null), "moveSource", Sound(Player, "rolling", null));
        // Prefab leaves these inactive, so copies start outside the level, and BulletsOut counts
        // only the active ones.
        GameObject bullet = Prefab<Bullet>(), expandingBullet = Prefab<ExpandingBullet>();
        TankBody body = Set(Player.AddComponent<TankBody>(), "defaultBullet", bullet, "secondaryBullet", expandingBullet, "turret", turret.transform,
            "maxShots", 5, "rotateSpeed", 90f, "movementSpeed", 5f, "fireEffect", Effect("fire"), "shootEffect", Effect("shoot"), "sounds", sounds);
        Set(Player.AddComponent<TankPlayerController>(), "body", body, "sounds", sounds);

        GameObject camera = Place(new GameObject("Camera"), 0, 20, 0);
        // Looking straight down from y 20, screen up is +z and screen right is +x, so the mouse at
        // (200, 500) aims at heading -45.
        camera.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

        // Triggers lie on the ground: shot pickup at z 5, depot at z 10, fire zone at z -6,
        // packages at x ±5. The tank starts at the origin facing +z.
        Set(Trigger<ShotPickup>("shot pickup", 0, 5, 1), "shotIncrease", 2);
        ResourceDepot depot = Trigger<ResourceDepot>("depot", 0, 10, 1);
        depot.maxStockpile = 3;
        depot.restockTime = 1;
        DepotText = depot.gameObject.AddComponent<TextMesh>();
        Set(depot, "stockpileIndicator", DepotText);
        Trigger<ObjectivePickup>("east package", 5, 0, 1);
        Trigger<ObjectivePickup>("west package", -5, 0, 1);
        Set(Trigger<FireDamage>("fire zone", 0, -6, 2), "damagePerSecond", 25f);

        GameObject managers = new("Managers");
        Mixer = new AudioMixer();
        // All three are set so the state print finds each; a volume the mixer lacks prints as NaN.
        foreach (string volume in new[] { "masterVolume", "musicVolume", "sfxVolume" }) Mixer.SetFloat(volume, 0);
        Set(managers.AddComponent<SoundManager>(), "mainMixer", Mixer);
        Set(managers.AddComponent<ObjectPoolManager>(), "pools", new List<Pool>
        {
            new Pool { type = PoolTypes.BULLET, prefab = bullet, amount = 5 },
            new Pool { type = PoolTypes.EXP_BULLETS, prefab = expandingBullet, amount = 2 },
        });
        LevelManager level = managers.AddComponent<LevelManager>();
        level.objective = LevelManager.LevelObjectives.PackagePickup;
        level.levelCamera = camera.AddComponent<Camera>();
        level.pickupsNeeded = 2;

        Options = new GameObject("OptionsMenu");
        Sliders = new[] { Options.AddComponent<Slider>(), Options.AddComponent<Slider>(), Options.AddComponent<Slider>() };
        OptionsMenu = Set(Options.AddComponent<OptionsMenu>(), "closeButton", Options.AddComponent<Button>(),
            "masterVolumeSlider", Sliders[0], "musicVolumeSlider", Sliders[1], "effectVolumeSlider", Sliders[2]);
        Options.SetActive(false);
        Set(managers.AddComponent<GameManager>(), "playerCharacter", Player, "optionsMenu", OptionsMenu);

        PauseCanvas = new GameObject("PauseCanvas");
        PauseCanvas.SetActive(false);
        AudioMixerSnapshot unpaused = new AudioMixerSnapshot { name = "Unpaused", audioMixer = Mixer };
        // Starts the mixer on Unpaused, the snapshot name the state print reads.
        unpaused.TransitionTo(0);
        Pause = Set(managers.AddComponent<PauseMenu>(), "pauseMenuCanvas", PauseCanvas, "unPauseSnapShot", unpaused,
            "pauseSnapShot", new AudioMixerSnapshot { name = "Paused", audioMixer = Mixer });
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) PlayerLoop.RunFrame();
    }

    // The copies of that pool out in the level
    public static List<GameObject> BulletsOut(PoolTypes type)
    {
        // The field must be declared on ObjectPoolManager itself because of DeclaredOnly. A type
        // with no pool throws KeyNotFoundException.
        object pooled = typeof(ObjectPoolManager).GetField("pooledObjects", Private).GetValue(ObjectPoolManager.Instance);
        return ((Dictionary<PoolTypes, List<GameObject>>)pooled)[type].FindAll(o => o.activeSelf);
    }

    // Degrees clockwise from +z, seen from above
    public static float Heading(Transform transform) => MathF.Atan2(transform.forward.x, transform.forward.z) * 180 / MathF.PI;

    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // Pairs of field name and value; the field may be a base class's
    private static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // DeclaredOnly hides inherited fields, so the search climbs base types. A name found
            // on none runs past object into a null type and throws. An odd count of arguments
            // throws at the missing value.
            Type type = target.GetType();
            while (type.GetField((string)fields[i], Private) == null) type = type.BaseType;
            type.GetField((string)fields[i], Private).SetValue(target, fields[i + 1]);
        }
        return target;
    }

    private static GameObject Place(GameObject o, float x, float y, float z, GameObject parent = null)
    {
        // A null parent puts the object at the top, making x, y, z world coordinates.
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    private static GameObject Prefab<T>() where T : Bullet, new()
    {
        GameObject prefab = new(typeof(T).Name);
        prefab.AddComponent<T>();
        prefab.SetActive(false);
        return prefab;
    }

    // A trigger sphere on the ground; a pickup gets its sound
    private static T Trigger<T>(string name, float x, float z, float radius) where T : MonoBehaviour, new()
    {
        // The indexer overwrites, so a repeated name keeps only the last trigger.
        GameObject trigger = Triggers[name] = Place(new GameObject(name), x, 0, z);
        Collider collider = trigger.AddComponent<Collider>();
        collider.isTrigger = true;
        collider.radius = radius;
        T behaviour = trigger.AddComponent<T>();
        // Pickups get a one-second sound under the trigger's name, which tests look up in Effects.
        return behaviour is PickupObject ? Set(behaviour, "pickupSound", Sound(trigger, name, Clip(1))) : behaviour;
    }

    private static AudioClip Clip(float length) => new AudioClip { length = length };

    private static AudioSource Sound(GameObject owner, string name, AudioClip clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = clip;
        // The closure reads the live source. Names can repeat, hence Distinct in the state print.
        Effects.Add((name, () => source.isPlaying));
        return source;
    }

    private static ParticleSystem Effect(string name)
    {
        // Goes on the tank, so Player must already be built.
        ParticleSystem effect = Player.AddComponent<ParticleSystem>();
        Effects.Add((name + " effect", () => effect.isPlaying));
        return effect;
    }
}
