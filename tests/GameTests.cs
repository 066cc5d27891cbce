/*
 * Plays the example's own scene through the stub engine and checks what the game scripts do: laser
 * bounces, cars sliding and stopping, the win sequence, the HUD, traffic pausing, restart, panels
 * and quit. GameController's static fields and Input.mouseHeld outlive a scene load, so the
 * constructor resets them by hand before Program.Load rebuilds the scene. It then plays one frame
 * so the active scripts have run Start. Tests drive input only through Program.Drag and
 * Engine.Frame and read results back by name with Program.Find. Parallel runs are off because the
 * engine, the object list and GameController all hold static state.
 */
using UnityEngine;
using UnityEngine.UI;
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
        // Plays round(seconds / 0.1) frames, and the 0.05 margin absorbs float drift in t. For
        // example, Wait(1) plays exactly 10 frames and Wait(0.5) plays 5.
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
        // Car2 slides up to (1,1.2), a box from x 0.5 to 1.5 and y 0.7 to 1.7. The diagonal passes
        // x=0.5 first but only enters the box at y=0.7, so it hits the bottom face at (0.7,0.7).
        // That face's normal (0,-1) turns the beam down and right.
        Program.Drag(1, -2, 1, 1.2f);
        AssertLine(0, 0, 0.7f, 0.7f, 2.82f, -1.42f);
    }

    [Fact]
    public void WinningShowsTheNextLevel()
    {
        // The laser stands outside the level here, so it outlives the level's removal.
        Program.Find("Laser").transform.parent = null;
        // Once Car1's box covers x=1.5 between y 1.5 and 2.5, the diagonal meets its underside at
        // (1.5,1.5). The y normal turns the beam down and right, and it reaches Finish's box (x
        // 2.5 to 3.5, y 0 to 1) at (2.5,0.5).
        Program.Drag(-2, 2, 1.5f, 2, release: false);
        var finish = Program.Find("Finish");
        Assert.True(finish.GetComponent<Animator>().enabled);
        Assert.Equal(("ItemLayer2", 1), (finish.GetComponent<SpriteRenderer>().sortingLayerName, finish.GetComponent<SpriteRenderer>().sortingOrder));
        Assert.All(new[] { "Wall", "Traffic" }, name => Assert.False(Program.Find(name).activeSelf));
        Assert.DoesNotContain(GameObject.all, o => o.name.StartsWith("Arrow"));
        Assert.True(GameController.freeze);
        var laser = Program.Find("Laser").GetComponent<LineRenderer>();
        var level1 = Program.Find("Level1");
        Wait(1);
        Assert.False(laser.enabled);
        Wait(2);
        Assert.False(level1.activeInHierarchy);
        Assert.True(Program.Find("Level2").activeInHierarchy);
        Assert.Equal((2, 0, false), (GameController.level, GameController.touchCount, GameController.freeze));
        // A move in the next level keeps its count: the win's steps ran once.
        GameController.touchCount = 1;
        Wait(1);
        Assert.Equal(1, GameController.touchCount);
    }

    [Fact]
    public void CarsSlideAlongTheirAxisAndStopAtTheWall()
    {
        Program.Drag(1, -2, 3, -1);
        AssertAt(1, -1, Program.Find("Car2").transform.position);
        var car1 = Program.Find("Car1");
        // The mouse x goes -2.2, -2.4 and on in 0.2 steps. At -3 the car's box just touches the
        // wall's box (x -4.5 to -3.5), which is no overlap, but -3.2 would overlap. So Car1 stays
        // at -3.
        Program.Drag(-2, 2, -4, 5, release: false);
        AssertAt(-3, 2, car1.transform.position);
        Assert.Equal(RigidbodyType2D.Static, car1.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(2, GameController.touchCount);
    }

    [Fact]
    public void TheHandGivesWayToArrowsAfterTheFirstDrag()
    {
        Assert.True(Program.Find("Hand").activeSelf);
        Program.Drag(1, -2, 1, -1);
        Assert.Equal((false, true, true), (Program.Find("Hand").activeSelf, Program.Find("Arrow1").activeSelf, Program.Find("Arrow2").activeSelf));
    }

    [Fact]
    public void TheHudShowsLevelAndMoves()
    {
        Program.Drag(1, -2, 1, -1);
        Assert.Equal(("1", "1"), (Program.Find("HUD").GetComponent<Text>().text, Program.Find("Moves").GetComponent<Text>().text));
    }

    [Fact]
    public void TrafficPausesWhenACarEntersIt()
    {
        var traffic = Program.Find("Traffic");
        Assert.Contains(traffic.GetComponent<SpriteRenderer>().sprite, traffic.GetComponent<RandomCar>().spriteArray);
        // Car2's box overlaps Traffic's box (y -4.5 to -3.5) once its centre drops below -3, which
        // first happens at step 7 of the drag (y -3.05). So the trigger fires during the drag.
        Program.Drag(1, -2, 1, -3.5f);
        Wait(0.5f);
        Assert.False(traffic.GetComponent<Animator>().enabled);
        Wait(2.5f);
        Assert.True(traffic.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void RestartBringsBackLevelOne()
    {
        Program.Drag(-2, 2, 1.5f, 2);
        Program.Find("Buttons").GetComponent<Restart>().RestartScene();
        Engine.Frame(0.1f);
        AssertAt(-2, 2, Program.Find("Car1").transform.position);
        Assert.True(Program.Find("Wall").activeSelf);
        Assert.Equal((1, 0, false), (GameController.level, GameController.touchCount, GameController.freeze));
    }

    [Fact]
    public void PanelsShowAndHide()
    {
        var panels = Program.Find("Buttons").GetComponent<SwitcherToPanels>();
        panels.ShowPanelF();
        Assert.True(Program.Find("Menu").activeSelf);
        panels.HidePanelF();
        Assert.False(Program.Find("Menu").activeSelf);
        panels.ShowHideF();
        Assert.Equal((true, false), (Program.Find("Menu").activeSelf, Program.Find("HUD").activeSelf));
    }

    [Fact]
    public void QuitRaisesQuitting()
    {
        var quit = false;
        System.Action raised = () => quit = true;
        Application.quitting += raised;
        Program.Find("Buttons").GetComponent<CloseGame>().CloseApp();
        // Main never runs in tests, so no handler that exits the process is attached. This handler
        // is removed so it does not carry over into later tests.
        Application.quitting -= raised;
        Assert.True(quit);
    }

    // Paths beside the jobs': a frozen drag, and a ray that meets something other than a car.
    [Fact]
    public void AFrozenDragMovesNothing()
    {
        GameController.freeze = true;
        Program.Drag(-2, 2, 0, 2);
        AssertAt(-2, 2, Program.Find("Car1").transform.position);
    }

    [Fact]
    public void TheRayEndsOnAnythingButACar()
    {
        // The wall now spans x 1 to 2 and y 0.5 to 1.5. The diagonal enters it at x=1, so the line
        // ends at (1,1) with no bounce.
        Program.Find("Wall").transform.position = new Vector2(1.5f, 1);
        Engine.Frame(0.1f);
        AssertLine(0, 0, 1, 1);
    }
}
