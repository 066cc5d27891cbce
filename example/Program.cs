// The host's part: builds the level as the game's scene would, plays frames and feeds the
// player's mouse and buttons from standard input, and prints the screen after each command.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "commands: drag X1 Y1 X2 Y2 | wait S | click restart|quit|menu|back|switch";

    public static void Main()
    {
        // Parsing and printing use the invariant culture, so a command like "drag 1.5 2 3 4" and
        // the printed "(1.50,2.00)" both use a dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // A quit click only raises this event, so this handler is what ends the process. After
        // "click quit" the loop stops and never reaches Print.
        Application.quitting += () =>
        {
            Console.WriteLine("The game quit.");
            Environment.Exit(0);
        };
        Load();
        // One frame before the first print lets the active scripts run Start and Update, so the
        // first screen shows the scene as played, not as built.
        Engine.Frame(0.1f);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Each command needs its exact word count. A number that fails to parse, an
                // unknown word or an unknown button ends in a FormatException, which prints the
                // usage and skips the screen. "wait S" plays round(S×10) frames of 0.1 s: "wait
                // 1.26" plays 13, and "wait 0.25" plays 2 because Math.Round rounds halves to
                // even. Zero or a negative S plays none.
                if (word.Length == 5 && word[0] == "drag")
                    Drag(float.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3]), float.Parse(word[4]));
                else if (word.Length == 2 && word[0] == "wait")
                    for (var i = Math.Round(float.Parse(word[1]) * 10); i > 0; i--) Engine.Frame(0.1f);
                else if (word.Length == 2 && word[0] == "click" && Click(word[1]))
                    Engine.Frame(0.1f);
                else
                    throw new FormatException();
                Print();
            }
            catch (FormatException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    public static void Load()
    {
        // The build list holds only Build, so loading index 0 drops every existing object and runs
        // Build again.
        SceneManager.scenesInBuild = new System.Collections.Generic.List<Action> { Build };
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Inactive objects are in the list too, so Menu or Level2 can be found before they are shown.
    /// First throws InvalidOperationException when no object has that name.
    /// </summary>
    public static GameObject Find(string name) => GameObject.all.First(o => o.name == name);

    // The mouse goes down at the start, moves to the end in ten steps, a frame each, and goes up.
    public static void Drag(float x1, float y1, float x2, float y2, bool release = true)
    {
        Input.mouseHeld = true;
        // There are eleven positions, steps 0 to 10, one frame each. The first frame is the
        // mouse-down at the start point and the rest are drags. For example, from (1,-2) to
        // (1,1.2), step 5 sets (1,-0.4).
        for (var step = 0; step <= 10; step++)
        {
            Input.mousePosition = new Vector2(x1 + (x2 - x1) * step / 10, y1 + (y2 - y1) * step / 10);
            Engine.Frame(0.1f);
        }
        // With release false the mouse stays held and no mouse-up frame is played, so a caller can
        // inspect the state mid-drag. A later Drag then begins with a drag frame on the earlier
        // pressed object, not with a mouse-down.
        Input.mouseHeld = !release;
        if (release) Engine.Frame(0.1f);
    }

    static bool Click(string button)
    {
        var buttons = Find("Buttons");
        var panels = buttons.GetComponent<SwitcherToPanels>();
        switch (button)
        {
            // Each button calls its component directly and returns true, so Main plays one frame.
            // Any other name returns false, and Main prints the usage.
            case "restart": buttons.GetComponent<Restart>().RestartScene(); return true;
            case "quit": buttons.GetComponent<CloseGame>().CloseApp(); return true;
            case "menu": panels.ShowPanelF(); return true;
            case "back": panels.HidePanelF(); return true;
            case "switch": panels.ShowHideF(); return true;
        }
        return false;
    }

    static void Print()
    {
        // Lists only objects active in the hierarchy, in creation order, one line each. A line
        // holds the name and position, then the laser points, text, animator state and sprite
        // where present. A blank line ends the screen.
        foreach (var o in GameObject.all.Where(o => o.activeInHierarchy))
        {
            var shown = o.name + " " + Point(o.transform.position);
            var line = o.GetComponent<LineRenderer>();
            if (line != null && line.enabled)
                shown += " laser" + string.Concat(Enumerable.Range(0, line.positionCount).Select(i => " " + Point(line.GetPosition(i))));
            var text = o.GetComponent<Text>();
            if (text != null) shown += " text " + text.text;
            var animator = o.GetComponent<Animator>();
            if (animator != null) shown += animator.enabled ? " animator on" : " animator off";
            var sprite = o.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null) shown += " sprite " + sprite.name;
            Console.WriteLine(shown);
        }
        Console.WriteLine();
    }

    static string Point(Vector3 p) => $"({p.x:0.00},{p.y:0.00})";

    /// <summary>
    /// x and y are the object's own position; a parent's position is not added to them.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector2(x, y);
        // Objects made inactive, such as Menu, the arrows and Level2, stay in the scene list.
        // Frames and Print skip them.
        o.SetActive(active);
        return o;
    }

    static GameObject Box(string name, GameObject parent, float x, float y, bool trigger, string tag = null)
    {
        var o = Make(name, parent, x, y);
        // A null tag marks an untagged box; the cars get "Car" and the goal gets "Finish".
        o.tag = tag;
        o.AddComponent<Collider2D>().isTrigger = trigger;
        return o;
    }

    static void Car(string name, GameObject level, float x, float y, DragSprites.GetDirection direction)
    {
        // A car is a solid, kinematic box with a sprite and a DragSprites tied to one axis. As the
        // tests' drags show, Car1 moves along x and Car2 along y.
        var car = Box(name, level, x, y, false, "Car");
        car.AddComponent<Rigidbody2D>().isKinematic = true;
        car.AddComponent<SpriteRenderer>();
        car.AddComponent<DragSprites>().Direction = direction;
    }

    // The scene: a HUD, the buttons and menu, level 1 to play and level 2 waiting.
    static void Build()
    {
        var hud = Make("HUD");
        var parser = hud.AddComponent<TextParser>();
        parser.levelText = hud.AddComponent<Text>();
        parser.touchText = Make("Moves", hud).AddComponent<Text>();
        var buttons = Make("Buttons");
        buttons.AddComponent<Restart>();
        buttons.AddComponent<CloseGame>();
        var panels = buttons.AddComponent<SwitcherToPanels>();
        // Menu starts hidden and the HUD shown; the menu, back and switch commands work on these
        // two lists.
        panels.ShowPanel = new[] { Make("Menu", active: false) };
        panels.HidePanel = new[] { hud };

        var level1 = Make("Level1");
        level1.AddComponent<SetLvl>().setLvl = 1;
        var controller = level1.AddComponent<GameController>();
        controller.hand = Make("Hand", level1);
        controller.arrow = Make("Arrow1", level1, active: false);
        controller.arrow2 = Make("Arrow2", level1, active: false);
        var laser = Make("Laser", level1);
        laser.AddComponent<LineRenderer>();
        var rays = laser.AddComponent<ReflectRays>();
        Car("Car1", level1, -2, 2, DragSprites.GetDirection.directionX);
        Car("Car2", level1, 1, -2, DragSprites.GetDirection.directionY);
        // Traffic and Finish are triggers, so a car can move into them, while the solid Wall
        // blocks a car.
        var traffic = Box("Traffic", level1, 1, -4, true);
        traffic.AddComponent<SpriteRenderer>();
        traffic.AddComponent<Animator>();
        traffic.AddComponent<RandomCar>().spriteArray =
            new[] { "red", "blue", "green" }.Select(n => new Sprite { name = n }).ToArray();
        var wall = Box("Wall", level1, -4, 2, false);
        var finish = Box("Finish", level1, 3, 0.5f, true, "Finish");
        finish.AddComponent<SpriteRenderer>();
        finish.AddComponent<Animator>().enabled = false;
        // Level2 has no parent and starts inactive, so none of its scripts run until it is
        // activated.
        var level2 = Make("Level2", active: false);
        level2.AddComponent<SetLvl>().setLvl = 2;

        // The scene loader sets the private serialized fields.
        const BindingFlags serialized = BindingFlags.Instance | BindingFlags.NonPublic;
        // The beam starts at the origin heading up and right at 45 degrees; the tests' first laser
        // point (2.12,2.12) lies on that line.
        typeof(ReflectRays).GetField("startPoint", serialized).SetValue(rays, new Vector2(0, 0));
        typeof(ReflectRays).GetField("direction", serialized).SetValue(rays, new Vector2(1, 1));
        rays.notActiveScene = new[] { wall, traffic };
        rays.activeScene2 = level2;
        rays.activateAnim = finish;
        rays.rayObj = rays.rayObj2 = laser;
        rays.levelHide = level1;
        rays.arrow1 = controller.arrow;
        rays.arrow2 = controller.arrow2;
    }
}
