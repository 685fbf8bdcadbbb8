// The host's part: builds the scene "main" from the game's classes, runs typed frames and prints what the player sees.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build overwrites these three on every load of "main", so a reference kept from before a reload
/// points at the old scene's objects.
/// </summary>
public static class Game
{
    public static charactermovement player;
    public static GameObject head;
    public static machine machine;

    public static void Main()
    {
        Start();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null) Step(line);
    }

    /// <summary>
    /// Engine.Load looks the scene's builder up in SceneManager.scenes, so Build must be registered
    /// first; the same entry rebuilds the scene on any later load.
    /// </summary>
    public static void Start()
    {
        SceneManager.scenes["main"] = Build;
        Engine.Load("main");
    }

    /// <summary>
    /// With no parent, localPosition is the world position; with one, it is offset from the parent
    /// and turned by the parent's rotation.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static GameObject Body(GameObject o, float x, float y, float z, bool rigid)
    {
        o.AddComponent<Collider>().size = new Vector3(x, y, z);
        if (rigid) o.AddComponent<Rigidbody>();
        return o;
    }

    /// <summary>
    /// An inactive template gets no Start or Update and is left out of collisions, while copies
    /// made from it with Instantiate come out active.
    /// </summary>
    static GameObject Prefab(GameObject o) { o.SetActive(false); return o; }

    static T Ui<T>(string name) where T : Component, new() => Make(name, 0, 0, 0).AddComponent<T>();

    static Text Label(string name, string text) { var t = Ui<Text>(name); t.text = text; return t; }

    static GameObject Projectile(string tag, bool isSpear)
    {
        // The 0.2 trigger box has no Rigidbody, so it neither falls nor is pushed out of solid
        // boxes, and it raises only OnTriggerEnter.
        var o = Body(Make(tag, 0, 0, 0, null, tag), 0.2f, 0.2f, 0.2f, false);
        o.GetComponent<Collider>().isTrigger = true;
        if (isSpear) o.AddComponent<spear>().speed = 30; else o.AddComponent<bullets>().speed = 40;
        return Prefab(o);
    }

    static GameObject Enemy(string name, GameObject coinBox)
    {
        // Layer 8 is the single bit of the melee mask 1 << 8 = 256 set in Build, and only enemies
        // are put on it in this scene.
        var o = Body(Make(name, 0, 0, 0, null, "enemy"), 1, 2, 1, true);
        o.layer = 8;
        o.AddComponent<NavMeshAgent>(); o.AddComponent<Animator>(); o.AddComponent<ParticleSystem>();
        var e = o.AddComponent<enemy>();
        // Instantiate repoints fields that refer to the template or to its components, so each
        // copy's sound and fx are its own, while Coin keeps naming the shared coin template.
        e.sound = o.AddComponent<AudioSource>(); e.fx = o; e.Coin = coinBox;
        return Prefab(o);
    }

    static GameObject Gun(int number)
    {
        // Needs head already set; Build makes head before any gun.
        var g = Make("gun" + number, 0.3f, -0.2f, 0.5f, head);
        g.AddComponent<Animator>();
        return g;
    }

    // The spawn point is turned so that the projectile flies ahead.
    static GameObject Ranged(int number, GameObject projectile, float turn)
    {
        var g = Gun(number);
        var r = g.AddComponent<ranged>();
        r.bullet = projectile; r.cooldown = 0.5f;
        r.bulletlocate = Make("spawn" + number, 0, 0, 1, g).transform;
        // Euler(90, 0, 0) carries local up (0, 1, 0) onto forward (0, 0, 1), so a spear, which
        // rises along y when unturned, leaves along the gun's forward.
        r.bulletlocate.localRotation = Quaternion.Euler(turn, 0, 0);
        r.muzzle = Make("muzzle" + number, 0, 0, 1, g);
        r.muzzle.AddComponent<ParticleSystem>();
        // Guns 2 to 6 start hidden, leaving gun1, which is never made a template, as the one
        // active gun.
        return Prefab(g);
    }

    public static void Build()
    {
        // The ground box spans y -1 to 0 and x, z -200 to 400, so the 2-high player placed at y 1
        // rests on its top.
        Body(Make("ground", 100, -0.5f, 100, null, "flat"), 600, 1, 600, false);
        var coinBox = Prefab(Body(Make("coin box", 0, 0, 0, null, "coin"), 1, 1, 1, true));
        coinBox.AddComponent<coin>();

        var body = Body(Make("player", -30, 1, -30, null, "player"), 1, 2, 1, true);
        player = body.AddComponent<charactermovement>();
        player.sound = body.AddComponent<AudioSource>(); player.rotationspeed = 100; player.jumppower = 5;
        head = Make("head", 0, 0.6f, 0, body);
        var look = head.AddComponent<headscript>();
        look.rotate_speed = 100; look.standheight = 0.6f; look.crouchheight = 0.1f;
        head.AddComponent<camera>(); head.AddComponent<Animator>();

        player.gun1 = Gun(1);
        var swing = player.gun1.AddComponent<attack>();
        swing.cooldown = 0.5f; swing.sound = player.gun1.AddComponent<AudioSource>();
        var hit = player.gun1.AddComponent<melee>();
        hit.radius = 2; hit.cooldown = 0.5f; hit.LayerMask = new LayerMask { value = 1 << 8 }; hit.Coin = coinBox;
        var bullet = Projectile("bullet", false);
        player.gun2 = Ranged(2, bullet, 0);
        player.gun3 = Ranged(3, Projectile("spear", true), 90);
        player.gun4 = Ranged(4, Projectile("arrow", false), 0);
        player.gun5 = Ranged(5, Projectile("shot", false), 0);
        player.gun6 = Ranged(6, bullet, 0);
        player.healtBar = Ui<Image>("health bar");
        player.staminaBar = Ui<Image>("stamina bar");
        player.texttask = Label("task", "Collect 3 box to unlock new weapon");
        player.a = Label("sound text", "ON");

        machine = Make("machine", 0, 0, 0).AddComponent<machine>();
        machine.a = Label("music text", "ON");
        machine.day = Ui<AudioSource>("day music");
        machine.night = Ui<AudioSource>("night music");
        machine.day.volume = machine.night.volume = 0.5f;
        machine.hog = Enemy("hog", coinBox);
        machine.canni = Enemy("canni", coinBox);
        machine.sun = new Material("sun");
        machine.moon = new Material("moon");
        machine.menu = Prefab(Make("menu", 0, 0, 0));

        // Three live coin boxes at z -23, -20 and -17 lie straight ahead of the player, who starts
        // at x -30, z -30.
        foreach (var z in new[] { -23, -20, -17 }) GameObject.Instantiate(coinBox, new Vector3(-30, 0.5f, z), Quaternion.Euler(0, 0, 0));
        // Renamed so this placed hog can be told apart from the "hog(Clone)" wave copies.
        GameObject.Instantiate(machine.hog, new Vector3(-30, 1, -3), Quaternion.Euler(0, 0, 0)).name = "hog";
    }

    // One typed line: [frames] then held keys and buttons, axes as Name=value, or click=Method for a menu button.
    public static void Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "50 Vertical=1" runs 50 frames with Vertical at 1; an empty line runs one frame with
        // nothing held.
        bool counted = words.Length > 0 && int.TryParse(words[0], out _);
        int frames = counted ? int.Parse(words[0]) : 1;
        // Since Engine.Frame copies held into Input.before after each frame, a key reads as newly
        // pressed only in the first frame of a line, and only if the line before did not hold it.
        Input.held.Clear();
        Input.axes.Clear();
        foreach (var w in words.Skip(counted ? 1 : 0))
        {
            // click=Name calls that public method on whichever of player and machine has it,
            // before any frame runs; MouseX becomes the axis "Mouse X".
            var pair = w.Split('=');
            if (pair.Length == 1) Input.held.Add(w);
            else if (pair[0] == "click")
                foreach (MonoBehaviour b in new MonoBehaviour[] { player, machine }) b.GetType().GetMethod(pair[1])?.Invoke(b, null);
            else Input.axes[pair[0].Replace("Mouse", "Mouse ")] = float.Parse(pair[1]);
        }
        for (int i = 0; i < frames && !Application.hasQuit; i++) Engine.Frame();
        if (!Application.hasQuit) Console.WriteLine(Status());
    }

    public static GameObject Nearest() => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("enemy")).OrderBy(Distance).FirstOrDefault();

    static float Distance(GameObject o) => (o.transform.position - player.transform.position).magnitude;

    /// <summary>
    /// Adding 0 turns a negative zero into positive zero, so it prints as 0, not -0.
    /// </summary>
    static double Degrees(double radians) => Math.Round(radians * 180 / Math.PI) + 0;

    static string Status()
    {
        // Turn 0 means facing +z and 90 facing +x; pitch is 90 when looking straight down, and the
        // clamp keeps rounding past ±1 from giving NaN.
        var facing = player.transform.rotation * Vector3.forward;
        var view = head.transform.localRotation * Vector3.forward;
        var guns = new[] { player.gun1, player.gun2, player.gun3, player.gun4, player.gun5, player.gun6 };
        var e = Nearest();
        string nearest = e == null ? "none" : $"{e.name} health {e.GetComponent<enemy>().healt} state {e.GetComponent<Animator>().GetFloat("state")} at {Distance(e):F1}";
        return $"t={Time.time:F2} pos={player.transform.position} turn={Degrees(Math.Atan2(facing.x, facing.z))} pitch={Degrees(Math.Asin(Math.Clamp(-view.y, -1, 1)))}"
            + $" speed={player.speed} stamina={player.stamina:F2} health={player.healt:F2} gun={guns.First(g => g.activeSelf).name} task=\"{player.texttask.text}\""
            + $" enemies={Engine.objects.Count(o => o.activeInHierarchy && o.CompareTag("enemy"))} wave={machine.enemyNumber} nearest={nearest}"
            + $" sky={RenderSettings.skybox?.name} ambient={RenderSettings.ambientIntensity} menu={(machine.menu.activeSelf ? "open" : "closed")}"
            + $" timeScale={Time.timeScale} cursor={Cursor.lockState} sound={player.a.text} music={machine.a.text}";
    }
}
