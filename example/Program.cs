// The start: does for the game's scripts what the Unity editor and player would. It builds the two scenes in code,
// runs frames of 0.02 s with the keys typed on standard input and delivers the contacts that physics would report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static Rule rule;
    public static Player player;
    public static PlayerB playerB;
    public static DeathLine deathLine;
    public static FloorManager floorManager;
    public static GameObject ceiling;
    public static Text depth;

    /// <summary>
    /// Each non-blank line of standard input is handed to Do, followed by the status line. Any
    /// exception Do throws is reported as not a command, such as a missing word, an unknown key
    /// name, an unknown player or a number that does not parse.
    /// </summary>
    static void Main()
    {
        Open();
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() == "") continue;
            try { Do(line); }
            catch (Exception) { Console.WriteLine("not a command of this scene: " + line); }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// LoadScene only queues the scene. The one 0.02 s frame with no keys is what builds the Rule
    /// scene and runs its Start and Update before the first status is printed.
    /// </summary>
    public static void Open()
    {
        Host.Scenes["Rule"] = BuildRule;
        Host.Scenes["SampleScene"] = BuildSampleScene;
        SceneManager.LoadScene("Rule");
        Host.Frame(0.02f, new KeyCode[0], new KeyCode[0]);
    }

    // SECONDS [KEY ...] | land PLAYER FLOORTAG | ceiling PLAYER | fall PLAYER
    public static void Do(string line)
    {
        // "0.1 D Space R" splits into ["0.1", "D", "Space", "R"]. Repeated spaces are dropped, so
        // the indexes below stay stable.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Landing passes a contact normal of (0, 1), and a ceiling hit passes (0, -1). The scripts
        // see only the normal's sign and the other object, not real geometry.
        if (w[0] == "land") Find(w[1]).SendMessage("OnCollisionEnter2D", Contact(FloorWithTag(w[2]), 1));
        else if (w[0] == "ceiling") Find(w[1]).SendMessage("OnCollisionEnter2D", Contact(ceiling, -1));
        else if (w[0] == "fall")
        {
            // The player gets the trigger with the line's collider first. Then the death line gets
            // a collision naming the player.
            Find(w[1]).SendMessage("OnTriggerEnter2D", deathLine.GetComponent<BoxCollider2D>());
            deathLine.gameObject.SendMessage("OnCollisionEnter2D", Contact(Find(w[1]), 1));
        }
        else
        {
            // Key names must match KeyCode members exactly, so an unknown name throws before any
            // frame runs.
            var keys = w.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
            // The seconds become whole 0.02 s frames, so "0.1" gives 5 frames. Rounding absorbs
            // float error, and a negative value runs no frame.
            int frames = (int)Math.Round(float.Parse(w[0], CultureInfo.InvariantCulture) / 0.02f);
            // Keys are held on every frame but count as pressed down only on the first, so each
            // key press is seen once per command.
            for (int i = 0; i < frames; i++) Host.Frame(0.02f, keys, i == 0 ? keys : new KeyCode[0]);
        }
    }

    /// <summary>
    /// Only these two names are accepted, and anything else throws.
    /// </summary>
    public static GameObject Find(string name) =>
        name == "Player" ? player.gameObject : name == "PlayerB" ? playerB.gameObject : throw new ArgumentException(name);

    static IEnumerable<GameObject> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject);

    /// <summary>
    /// Takes the first floor child with that tag, in child order. It throws if the manager has no
    /// floor with that tag.
    /// </summary>
    public static GameObject FloorWithTag(string tag) => Children(floorManager.transform).First(f => f.tag == tag);

    public static Collision2D Contact(GameObject other, float normalY) =>
        new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = new Vector2(0, normalY) } } };

    /// <summary>
    /// Counts the bar's active children, out of the ten that Bar creates.
    /// </summary>
    public static int Lit(GameObject bar) => Children(bar.transform).Count(c => c.activeSelf);

    /// <summary>
    /// A null rule means the play scene is built, so the second format is used, which reads its
    /// objects.
    /// </summary>
    public static string Status() => rule != null
        ? $"time {Time.timeScale} | rule {Shown(rule.RuleButton)}"
        : $"time {Time.timeScale} | replay {Shown(deathLine.replayButton)} | {depth.text} | {Show(player, player.Hp, player.HpBar)} | "
          + $"{Show(playerB, playerB.Bp, playerB.BpBar)} | floors {floorManager.transform.childCount}";

    static string Shown(GameObject g) => g.activeSelf ? "shown" : "hidden";

    static string Show(Component p, int hp, GameObject bar) =>
        $"{p.gameObject.tag} ({p.transform.position.x:0.00}, {p.transform.position.y:0.00}) HP {hp} bar {Lit(bar)}";

    static void BuildRule()
    {
        rule = new GameObject().AddComponent<Rule>();
        rule.RuleButton = new GameObject();
    }

    /// <summary>
    /// Setting rule to null switches Status to the play scene. Both players write to the one depth
    /// Text. The prefab templates hang under an inactive object, so Host skips their scripts. The
    /// five scene floors are added in this order, and the tests rely on index 4 being the one at y
    /// 4.5.
    /// </summary>
    static void BuildSampleScene()
    {
        rule = null;
        depth = new GameObject().AddComponent<Text>();
        depth.text = "地下 0000 階";
        player = Body("Player", -2).AddComponent<Player>();
        player.HpBar = Bar();
        player.scoreText = depth;
        playerB = Body("PlayerB", 2).AddComponent<PlayerB>();
        playerB.BpBar = Bar();
        playerB.scoreText = depth;
        ceiling = Solid("Ceiling", 0, 5.5f, null);
        var line = Place("DeathLine", 0, -5.5f, null);
        line.AddComponent<BoxCollider2D>();
        deathLine = line.AddComponent<DeathLine>();
        deathLine.replayButton = new GameObject();
        deathLine.replayButton.SetActive(false);
        floorManager = new GameObject().AddComponent<FloorManager>();
        var prefabs = new GameObject();
        prefabs.SetActive(false);
        floorManager.floorPrefabs = new[] { NewFloor("Floor1", 0, 0, prefabs.transform), NewFloor("Floor2", 0, 0, prefabs.transform) };
        NewFloor("Floor2", 1, -4, floorManager.transform);
        NewFloor("Floor1", -2, 0, floorManager.transform);
        NewFloor("Floor1", 2, 0, floorManager.transform);
        NewFloor("Floor2", -1, 2.5f, floorManager.transform);
        NewFloor("Floor1", 0, 4.5f, floorManager.transform);
    }

    /// <summary>
    /// The SpriteRenderer is what the player scripts flip; the tests read its flipX.
    /// </summary>
    static GameObject Body(string tag, float x)
    {
        var g = Solid(tag, x, 0.5f, null);
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    static GameObject Bar()
    {
        var bar = new GameObject();
        // All ten segments start active, so a fresh bar lights 10.
        for (int i = 0; i < 10; i++) new GameObject().transform.parent = bar.transform;
        return bar;
    }

    static GameObject NewFloor(string tag, float x, float y, Transform parent)
    {
        var g = Solid(tag, x, y, parent);
        g.AddComponent<Floor>();
        return g;
    }

    /// <summary>
    /// The AudioSource and collider are there for the scripts to play and to enable or disable,
    /// which the tests check.
    /// </summary>
    static GameObject Solid(string tag, float x, float y, Transform parent)
    {
        var g = Place(tag, x, y, parent);
        g.AddComponent<AudioSource>();
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    static GameObject Place(string tag, float x, float y, Transform parent)
    {
        var g = new GameObject { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        g.transform.parent = parent;
        return g;
    }
}
