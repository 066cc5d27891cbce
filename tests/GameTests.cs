using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's own level from a fresh load, with the shared state at its start.
public class GameTests
{
    public GameTests()
    {
        GameController.touchCount = 0;
        GameController.firstTouch = GameController.secondTouch = GameController.freeze = false;
        GameController.level = 1;
        Input.mouseHeld = false;
        Program.Load();
        Engine.Frame(0.1f);
    }

    static void Wait(float seconds)
    {
        for (var t = 0f; t < seconds - 0.05f; t += 0.1f) Engine.Frame(0.1f);
    }

    static void AssertAt(float x, float y, Vector3 point)
    {
        Assert.Equal(x, point.x, 0.01f);
        Assert.Equal(y, point.y, 0.01f);
    }

    static void AssertLine(params float[] xy)
    {
        var line = Program.Find("Laser").GetComponent<LineRenderer>();
        Assert.Equal(xy.Length / 2, line.positionCount);
        for (var i = 0; i < line.positionCount; i++) AssertAt(xy[2 * i], xy[2 * i + 1], line.GetPosition(i));
    }

    [Fact]
    public void LaserReflectsOffACar()
    {
        AssertLine(0, 0, 2.12f, 2.12f);
        Program.Drag(1, -2, 1, 1.2f);
        AssertLine(0, 0, 0.7f, 0.7f, 2.82f, -1.42f);
    }
}
