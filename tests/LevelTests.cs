/*
 * Drives a scripted tank level with simulated input and frame steps, then checks the player tank,
 * pooled bullets, trigger objects, effects, depot text, pause UI and audio mixer. Every test calls
 * Level.Build first, sets axes, buttons or the mouse through Input, and advances time with
 * Level.Run. Drive and Press combine those two steps. Body, Heading and Position look up
 * Level.Player on each access, so they follow the tank built by the latest Level.Build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static ObjectPoolManager;

// The stand-in's world is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    private static TankBody Body => Level.Player.GetComponent<TankBody>();
    private static float Heading => Level.Heading(Level.Player.transform);
    private static Vector3 Position => Level.Player.transform.position;

    /// <summary>
    /// True only when an effect with this exact name exists and reports playing; a stopped effect
    /// counts as false.
    /// </summary>
    private static bool Playing(string name) => Level.Effects.Any(e => e.name == name && e.playing());

    /// <summary>
    /// The tests rely on the axes persisting after the call. For example, after Drive(1, 0, 1) the
    /// free-turn check still expects 45 more degrees over the next 25 frames, and Drive(0, 0, n) is
    /// how a test stops the tank.
    /// </summary>
    private static void Drive(float horizontal, float vertical, int frames)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
        Level.Run(frames);
    }

    /// <summary>
    /// Exactly one frame runs after the press, so each shot or pause toggle is handled before the
    /// next assertion.
    /// </summary>
    private static void Press(string button)
    {
        Input.PressButton(button);
        Level.Run(1);
    }

    [Fact]
    public void DriveTurnsOnlyWhileMovingUnlessFreeTurn()
    {
        Level.Build();
        Drive(1, 0, 25);
        // With free turn off, turning input without forward input leaves the heading at zero.
        Assert.Equal(0, Heading, 3);

        Drive(1, 1, 50);
        Assert.Equal(88.2f, Heading, 1);
        Assert.InRange(Position.x, 2, 4);
        Assert.False(Playing("rolling"));

        Level.Player.GetComponent<TankPlayerController>().freeTurn = true;
        Drive(1, 0, 1);
        Vector3 spot = Position;
        float heading = Heading;
        // With freeTurn on, 25 frames of turning in place add 45 degrees while the position stays
        // exactly the same.
        Level.Run(25);
        Assert.Equal(spot, Position);
        Assert.Equal(heading + 45, Heading, 1);

        Drive(0, 1, 1);
        Assert.True(Playing("rolling"));
    }

    [Fact]
    public void AimTurnsTheTurretTowardTheMouse()
    {
        Level.Build();
        Input.mousePosition = new Vector3(200, 500, 0);
        Level.Run(1);
        // A mouse position of (200, 500) is expected to put the turret at -45 degrees.
        Assert.Equal(-45, Level.Heading(Body.Turret), 1);
    }

    [Fact]
    public void PrimaryFireSendsPooledBulletsAlongTheAimUntilThePoolRunsOut()
    {
        Level.Build();
        Input.mousePosition = new Vector3(600, 300, 0);
        Press("Fire1");
        Vector3 bullet = Assert.Single(Level.BulletsOut(PoolTypes.BULLET)).transform.position;
        // x and z are rounded to three places before comparing, while y must be exactly 1.
        Assert.Equal((1.9f, 1, 0), (MathF.Round(bullet.x, 3), bullet.y, MathF.Round(bullet.z, 3)));
        Assert.True(Playing("shot") && Playing("shoot effect"));

        for (int i = 0; i < 5; i++) Press("Fire1");
        Assert.Equal(5, Level.BulletsOut(PoolTypes.BULLET).Count(b => b.transform.position.x > 2));

        Level.Run(50);
        // After 50 more frames, no object from the BULLET pool is still out.
        Assert.Empty(Level.BulletsOut(PoolTypes.BULLET));
    }

    [Fact]
    public void SecondaryFireUsesUpAShotOnAGrowingShellThatLeavesUpward()
    {
        Level.Build();
        Press("Fire2");
        // Firing from rest at the start spawns no shell. After driving forward 50 frames and
        // stopping, a shot is fired and NumSecondaryShots is left at 1.
        Assert.Empty(Level.BulletsOut(PoolTypes.EXP_BULLETS));

        Drive(0, 1, 50);
        Drive(0, 0, 1);
        Press("Fire2");
        Assert.Equal(1, Body.NumSecondaryShots);
        Transform shell = Assert.Single(Level.BulletsOut(PoolTypes.EXP_BULLETS)).transform;
        Level.Run(10);
        // Ten frames after firing, the shell has risen to between 3 and 4.5 and grown to a scale
        // of 1.2–1.25.
        Assert.InRange(shell.position.y, 3, 4.5f);
        Assert.InRange(shell.localScale.x, 1.2f, 1.25f);
    }

    [Fact]
    public void FireBurnsWhileInsideThenKillsAndTheTankRespawns()
    {
        Level.Build();
        Drive(0, -1, 40);
        // Reversing for 40 frames puts the tank in the fire, which costs between 1% and 10% of its
        // health.
        Assert.InRange(Body.NormalizedHealth, 0.9f, 0.99f);
        Assert.True(Playing("fire effect"));

        Drive(0, 1, 20);
        float health = Body.NormalizedHealth;
        Level.Run(10);
        // Once the tank is out of the fire, health stays the same over 10 frames and the effect
        // stops.
        Assert.Equal(health, Body.NormalizedHealth);
        Assert.False(Playing("fire effect"));

        Drive(0, -1, 30);
        Drive(0, 0, 220);
        // Staying in the fire kills the tank. After 125 more frames it is back at full health and
        // can move again.
        Assert.Equal((0, false), (Body.NormalizedHealth, Body.CanMove));
        Level.Run(125);
        Assert.Equal((1, true), (Body.NormalizedHealth, Body.CanMove));

        Body.TakeDamage(30);
        Assert.Equal(0.7f, Body.NormalizedHealth, 3);
    }

    [Fact]
    public void ShotPickupAddsShotsUpToMaxAndStaysAtMax()
    {
        Level.Build();
        Body.NumSecondaryShots = 4;
        Drive(0, 1, 40);
        // Going from 4 shots to 5 plays the pickup, and 75 frames later the trigger is inactive.
        Assert.Equal((5, true), (Body.NumSecondaryShots, Playing("shot pickup")));
        Level.Run(75);
        Assert.False(Level.Triggers["shot pickup"].activeSelf);

        Level.Build();
        Body.NumSecondaryShots = 5;
        Drive(0, 1, 115);
        // When the tank is already at 5 shots, the pickup neither adds a shot nor deactivates.
        Assert.Equal((5, true), (Body.NumSecondaryShots, Level.Triggers["shot pickup"].activeSelf));
    }

    [Fact]
    public void PackagesCountOnlyUnderTheirObjectiveAndTheLastCompletesTheLevel()
    {
        Level.Build();
        Level.Player.GetComponent<TankPlayerController>().freeTurn = true;
        Drive(1, 0, 51);
        LevelManager.Instance.objective = LevelManager.LevelObjectives.None;
        Drive(0, 1, 40);
        // Under the None objective, the package stays active even though the tank drives over it.
        Assert.True(Level.Triggers["east package"].activeSelf);

        Drive(0, -1, 20);
        LevelManager.Instance.objective = LevelManager.LevelObjectives.PackagePickup;
        Drive(0, 1, 20);
        Drive(0, 0, 75);
        Assert.Equal((false, 1), (Level.Triggers["east package"].activeSelf, LevelManager.Instance.pickupsNeeded));

        Drive(0, -1, 80);
        // Collecting the last package brings pickupsNeeded to 0 and loads MainMenu.
        Assert.Equal((0, "MainMenu"), (LevelManager.Instance.pickupsNeeded, SceneManager.GetActiveScene().name));
    }

    [Fact]
    public void DepotStockpilesToItsMaxAndHandsEveryShotToTheTank()
    {
        Level.Build();
        Level.Run(60);
        // The depot gains one shot roughly every 60 frames, up to the 3 shown in its text.
        Assert.Equal("1 / 3 Shots", Level.DepotText.text);
        Level.Run(150);
        Assert.Equal("3 / 3 Shots", Level.DepotText.text);

        Drive(0, 1, 90);
        // Driving in empties the depot into the tank, which ends at 5 shots. After that,
        // restocking starts again from 0.
        Assert.Equal((5, "0 / 3 Shots"), (Body.NumSecondaryShots, Level.DepotText.text));
        Level.Run(60);
        Assert.Equal("1 / 3 Shots", Level.DepotText.text);
    }

    [Fact]
    public void CancelPausesReturnResumesAndMenuLeavesForTheMainMenu()
    {
        Level.Build();
        Press("Cancel");
        Drive(0, 1, 10);
        // While paused, forward input moves nothing, timeScale is 0 and the mixer is on the Paused
        // snapshot.
        Assert.Equal(default, Position);
        Assert.Equal((true, 0, "Paused"), (Level.PauseCanvas.activeSelf, Time.timeScale, Level.Mixer.currentSnapshot.name));

        Level.Pause.ReturnButton();
        Level.Run(10);
        // The forward axis set before pausing still applies, so the tank moves once play resumes.
        Assert.True(Position.z > 0);
        Assert.Equal((false, "Unpaused"), (Level.PauseCanvas.activeSelf, Level.Mixer.currentSnapshot.name));

        Press("Cancel");
        Level.Pause.MenuButton();
        Assert.Equal((1, "MainMenu"), (Time.timeScale, SceneManager.GetActiveScene().name));
    }

    [Fact]
    public void OptionsLoadSavedSlidersSetTheMixerAndCloseSavesThem()
    {
        Level.Build();
        PlayerPrefs.SetFloat("masterVolume", -10);
        PlayerPrefs.SetFloat("musicVolume", -20);
        Press("Cancel");
        Level.Pause.OptionsButton();
        // With sfxVolume not yet saved, the first slider stays at 0 even though masterVolume is
        // saved. Once all three keys exist, reopening loads every slider.
        Assert.Equal(0, Level.Sliders[0].value);

        PlayerPrefs.SetFloat("sfxVolume", -30);
        Level.Pause.OptionsButton();
        Assert.Equal(new[] { -10f, -20f, -30f }, Level.Sliders.Select(s => s.value));
        Level.Sliders[0].value = -5;
        // Changing a slider is expected to set its mixer parameter right away, while the other
        // channels keep their loaded values.
        Level.Mixer.GetFloat("masterVolume", out float master);
        Level.Mixer.GetFloat("sfxVolume", out float sfx);
        Assert.Equal((-5, -30), (master, sfx));

        Level.OptionsMenu.CloseButton();
        // Closing options hides the panel and saves the slider's -5 to masterVolume.
        Assert.Equal((false, -5), (Level.Options.activeSelf, PlayerPrefs.GetFloat("masterVolume")));
    }
}
