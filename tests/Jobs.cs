/*
 * Drives the example scene through Game.Step as typed input would, then checks positions,
 * component fields, labels and the console lines the stub engine prints. Before each test, the
 * constructor sends console output to a fresh StringWriter, resets the static flags a previous
 * test may have changed and builds "main" anew. The helpers read Game.player, Game.head and
 * Game.machine on every call, so they stay valid after a reload. Frames last 1/50 s each, so 50
 * frames make one second.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job on the example's scene "main"; the engine's state is static, so they run one at a time.
public class Jobs
{
    readonly StringWriter heard = new();

    public Jobs()
    {
        // Output is captured before Game.Start so that the first "scene loaded: main" is counted
        // too; Health expects two.
        System.Console.SetOut(heard);
        // These statics outlive a test: a stale timeScale of 0 would freeze every frame, hasQuit
        // would stop Step at once, and a key left in Input.before would hide the next press.
        Time.timeScale = 1;
        AudioListener.pause = false;
        Application.hasQuit = false;
        Input.before.Clear();
        Game.Start();
    }

    static charactermovement Player => Game.player;
    static machine Machine => Game.machine;
    static Vector3 At => Player.transform.position;
    static Animator Look => Game.head.GetComponent<Animator>();
    static GameObject[] Tagged(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag(tag)).ToArray();
    static float State(GameObject o) => o.GetComponent<Animator>().GetFloat("state");
    static float Distance(GameObject o) => (o.transform.position - At).magnitude;
    static string Gun => new[] { Player.gun1, Player.gun2, Player.gun3, Player.gun4, Player.gun5, Player.gun6 }.Single(g => g.activeSelf).name;
    /// <summary>
    /// Places the gun's projectile template straight at a point, turned by turn degrees about y,
    /// without going through the gun's firing.
    /// </summary>
    static GameObject Shoot(GameObject gun, Vector3 at, float turn = 0) =>
        GameObject.Instantiate(gun.GetComponent<ranged>().bullet, at, Quaternion.Euler(0, turn, 0));
    static void Type(params string[] lines) { foreach (var line in lines) Game.Step(line); }
    int Heard(string line) => heard.ToString().Split('\n').Count(l => l == line);

    [Fact]
    public void WalkAndLook()
    {
        // 50 frames of walking make one second, and z goes from -30 to -25, so the walk speed is 5
        // per second.
        Type("50 Vertical=1");
        Assert.Equal("(-30.00, 1.00, -25.00)", At.ToString());
        // One frame of MouseX=45 must leave the body facing +x, since the next second of walking
        // changes x from -30 to -25 and leaves z alone; 45 × rotationspeed 100 × 0.02 s matches
        // that 90 degrees.
        Type("MouseX=45", "50 Vertical=1");
        Assert.Equal("(-25.00, 1.00, -25.00)", At.ToString());
        Type("10 MouseY=-100");
        Assert.Equal(-1, (Game.head.transform.localRotation * Vector3.forward).y, 3);
    }

    [Fact]
    public void SprintStaminaAndCrouch()
    {
        Type("LeftControl", "10 LeftShift Vertical=1");
        Assert.Equal(0.1f, Game.head.transform.localPosition.y);
        Assert.Equal(5, Player.speed);
        Type("LeftControl", "50 LeftShift Vertical=1");
        Assert.Equal(0.6f, Game.head.transform.localPosition.y);
        Assert.Equal(10, Player.speed);
        Assert.Equal(0.8, Player.stamina, 2);
        Assert.Equal(Player.stamina, Player.staminaBar.fillAmount);
        // The empty line and 24 frames make 25 frames, or 0.5 s, in which stamina climbs from 0.8
        // to 0.9 with shift held but no walking.
        Type("", "24 LeftShift");
        Assert.Equal(0.9, Player.stamina, 2);
        Type("76 LeftShift");
        Assert.Equal(5, Player.speed);
        Type("60 LeftShift");
        Assert.Equal(10, Player.speed);
    }

    [Fact]
    public void Jump()
    {
        var body = Player.GetComponent<Rigidbody>();
        Type("Jump", "10");
        Assert.True(At.y > 1.5);
        float rising = body.velocity.y;
        Type("Jump");
        Assert.True(body.velocity.y < rising);
        Type("50");
        Assert.Equal(1, At.y, 2);
        Type("Jump", "10");
        Assert.True(At.y > 1.5);
    }

    [Fact]
    public void Footsteps()
    {
        Type("100");
        Assert.Equal(0, Heard("sound plays: player"));
        Type("100 Vertical=1");
        Assert.Equal(4, Heard("sound plays: player"));
    }

    [Fact]
    public void Weapons()
    {
        Type("Alpha2");
        Assert.Equal("gun1", Gun);
        // Walking 130 frames carries the player from z -30 to -17, over all three coin boxes,
        // after which Alpha2 selects gun2; pressed at the start, it leaves gun1.
        Type("130 Vertical=1", "Alpha2");
        Assert.Equal("gun2", Gun);
        Type("Alpha1");
        Assert.Equal("gun1", Gun);
    }

    [Fact]
    public void CoinBoxes()
    {
        var box = Tagged("coin")[0];
        Type("10");
        // After 10 frames the box's forward has x = sin 10°, so it turns 1 degree a frame, or 50
        // degrees a second, about y.
        Assert.Equal(System.Math.Sin(System.Math.PI / 18), (box.transform.rotation * Vector3.forward).x, 3);
        Type("70 Vertical=1");
        Assert.Equal(2, Tagged("coin").Length);
        Assert.Equal("Collect 3 more box to unlock new weapon", Player.texttask.text);
        Type("60 Vertical=1");
        Assert.Empty(Tagged("coin"));
        Assert.Equal("Press 2 to use new weapon", Player.texttask.text);
    }

    [Fact]
    public void Health()
    {
        Type("250 Vertical=1");
        float touched = Player.healt;
        Type("50 Vertical=1");
        Assert.Equal(touched - 0.2, Player.healt, 2);
        Assert.Equal(Player.healt, Player.healtBar.fillAmount);
        Type("250 Vertical=1");
        // Health reaching zero reloads the scene, giving the second "scene loaded: main" line, and
        // Player now reads the rebuilt player at full health 1.
        Assert.Equal(2, Heard("scene loaded: main"));
        Assert.Equal(1, Player.healt);
    }

    [Fact]
    public void SoundSwitch()
    {
        Type("click=SoundSetting");
        Assert.True(AudioListener.pause);
        Assert.Equal("OFF", Player.a.text);
        Type("click=SoundSetting");
        Assert.False(AudioListener.pause);
        Assert.Equal("ON", Player.a.text);
    }

    [Fact]
    public void Melee()
    {
        var swing = Player.gun1.GetComponent<Animator>();
        // The empty line lets the second Fire1 read as a new press, yet with cooldown 0.5 only one
        // swing sound plays in these three frames.
        Type("Fire1", "", "Fire1");
        Assert.True(swing.GetBool("state"));
        Assert.Equal(1, Heard("sound plays: gun1"));
        Type("200 Vertical=1");
        Assert.False(swing.GetBool("state"));
        var hog = Game.Nearest();
        // Presses 31 frames (0.62 s) apart clear the 0.5 s cooldown; the nearest enemy survives
        // three hits and is gone after the fourth, after which a single coin box is in the scene.
        Type("Fire1", "30", "Fire1", "30", "Fire1", "30");
        Assert.Contains(hog, Engine.objects);
        Type("Fire1");
        Assert.DoesNotContain(hog, Engine.objects);
        Assert.Single(Tagged("coin"));
    }

    [Fact]
    public void Ranged()
    {
        Type("130 Vertical=1", "Alpha2", "Fire1");
        var gun = Player.gun2.GetComponent<ranged>();
        Assert.Equal(gun.bulletlocate.position.ToString(), Assert.Single(Tagged("bullet")).transform.position.ToString());
        Assert.True(gun.GetComponent<Animator>().GetBool("fire"));
        Type("", "Fire1");
        Assert.Single(Tagged("bullet"));
        Assert.Equal(1, Heard("particles play: muzzle2"));
        Type("Fire2");
        Assert.True(gun.GetComponent<Animator>().GetBool("aim") && Look.GetBool("aim"));
        Type("", "Fire2");
        Assert.False(gun.GetComponent<Animator>().GetBool("aim") || Look.GetBool("aim"));
    }

    [Fact]
    public void Projectiles()
    {
        var bullet = Shoot(Player.gun2, new Vector3(-50, 5, -50), 90);
        var spear = Shoot(Player.gun3, new Vector3(-60, 5, -60));
        Type("50");
        // The bullet, turned 90 degrees about y, moves 40 along x in one second; the unturned
        // spear rises 30 along y.
        Assert.Equal("(-10.00, 5.00, -50.00)", bullet.transform.position.ToString());
        Assert.Equal("(-60.00, 35.00, -60.00)", spear.transform.position.ToString());
        Type("150");
        // The spear is still there after 200 frames (4 s) and gone after the 201st, and by then
        // the bullet is gone too.
        Assert.Contains(spear, Engine.objects);
        Type("");
        Assert.DoesNotContain(bullet, Engine.objects);
        Assert.DoesNotContain(spear, Engine.objects);
    }

    [Fact]
    public void Enemies()
    {
        Type("");
        var wave = Tagged("enemy").Where(o => o.name != "hog").Take(4).ToArray();
        var guns = new[] { Player.gun2, Player.gun3, Player.gun4, Player.gun5 };
        for (int i = 0; i < 4; i++) Shoot(guns[i], wave[i].transform.position);
        Type("");
        // Bullet, spear, arrow and shot leave 3, 4, 2 and 0 health, and the enemy at 0 shows state
        // 3.
        Assert.Equal(new float[] { 3, 4, 2, 0 }, wave.Select(e => e.GetComponent<enemy>().healt));
        var dead = wave[3];
        Assert.Equal(3, State(dead));
        float hit = Distance(wave[0]), x = dead.transform.position.x, count = Machine.enemyNumber;
        Type("225");
        Assert.True(Distance(wave[0]) < hit);
        Assert.Equal(x, dead.transform.position.x);
        Assert.Equal(1, Heard("particles play: " + dead.name));
        Assert.Equal(4, Tagged("coin").Length);
        Assert.Contains(dead, Engine.objects);
        Type("25");
        Assert.DoesNotContain(dead, Engine.objects);
        Assert.Equal(count - 1, Machine.enemyNumber);

        var hog = Tagged("enemy").Single(o => o.name == "hog");
        Type("130 Vertical=1");
        Assert.Equal(0, State(hog));
        Type("20 Vertical=1");
        Assert.Equal(1, Heard("sound plays: hog"));
        Assert.Equal(1, State(hog));
        float far = Distance(hog);
        Type("150");
        Assert.True(Distance(hog) < far);
        Assert.Equal(2, State(hog));
    }

    [Fact]
    public void Waves()
    {
        Type("");
        Assert.Equal(10, Tagged("enemy").Count(o => o.name == "hog(Clone)"));
        Assert.Equal(10, Tagged("enemy").Count(o => o.name == "canni(Clone)"));
        Assert.Equal(20, Machine.enemyNumber);
        var wave = Tagged("enemy").Where(o => o.name != "hog").ToArray();
        foreach (var e in wave.Take(10)) Shoot(Player.gun5, e.transform.position);
        Type("260");
        Assert.Equal(10, Machine.enemyNumber);
        Assert.Equal(11, Tagged("enemy").Length);
        Shoot(Player.gun5, wave[10].transform.position);
        Type("260");
        // Ten kills leave 10 counted; killing the eleventh brings a new wave of 20, so 9 + 20 = 29
        // are counted, or 30 tagged with the placed hog.
        Assert.Equal(29, Machine.enemyNumber);
        Assert.Equal(30, Tagged("enemy").Length);
    }

    [Fact]
    public void DayAndNight()
    {
        Type("50");
        Assert.False(Machine.day.isPlaying);
        Type("");
        // Day music starts on the 51st frame, one second in; night follows 750 frames (15 s) later
        // and day again by 750 frames after that, with sun at ambient 2 and moon at 1.
        Assert.True(Machine.day.isPlaying);
        Assert.Equal("sun 2", RenderSettings.skybox.name + " " + RenderSettings.ambientIntensity);
        Type("749");
        Assert.False(Machine.night.isPlaying);
        Type("");
        Assert.True(Machine.night.isPlaying && !Machine.day.isPlaying);
        Assert.Equal("moon 1", RenderSettings.skybox.name + " " + RenderSettings.ambientIntensity);
        Type("750");
        Assert.True(Machine.day.isPlaying && !Machine.night.isPlaying);
        Assert.Equal("sun 2", RenderSettings.skybox.name + " " + RenderSettings.ambientIntensity);
    }

    [Fact]
    public void PauseMenu()
    {
        Type("Escape");
        Assert.True(Machine.menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        var still = At.ToString();
        Type("50 Vertical=1");
        // With timeScale 0 every frame lasts 0 s, so walking leaves the player where it was.
        Assert.Equal(still, At.ToString());
        Type("click=CloseTheWindow");
        Assert.False(Machine.menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Type("click=Close");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void MusicSwitch()
    {
        Type("click=aSoundSetting");
        Assert.Equal(0, Machine.day.volume + Machine.night.volume);
        Assert.Equal("OFF", Machine.a.text);
        Type("click=aSoundSetting");
        Assert.Equal(1, Machine.day.volume + Machine.night.volume);
        Assert.Equal("ON", Machine.a.text);
    }
}
