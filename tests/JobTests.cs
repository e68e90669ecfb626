using UnityEngine;
using Xunit;

// The stand-in's world is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private static TankBody Body => Level.Player.GetComponent<TankBody>();
    private static float Heading => Level.Heading(Level.Player.transform);
    private static Vector3 Position => Level.Player.transform.position;

    private static bool Playing(string name) => Level.Effects.Any(e => e.name == name && e.playing());

    private static void Drive(float horizontal, float vertical, int frames)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
        Level.Run(frames);
    }

    [Fact]
    public void DriveTurnsOnlyWhileMovingUnlessFreeTurn()
    {
        Level.Build();
        Drive(1, 0, 25);
        Assert.Equal(0, Heading, 3);

        Drive(1, 1, 50);
        Assert.Equal(88.2f, Heading, 1);
        Assert.InRange(Position.x, 2, 4);
        Assert.False(Playing("rolling"));

        Level.Player.GetComponent<TankPlayerController>().freeTurn = true;
        Drive(1, 0, 1);
        Vector3 spot = Position;
        float heading = Heading;
        Level.Run(25);
        Assert.Equal(spot, Position);
        Assert.Equal(heading + 45, Heading, 1);

        Drive(0, 1, 1);
        Assert.True(Playing("rolling"));
    }
}
