// Does the engine's part: builds one level in code, feeds the device's tilt and touch from typed
// lines "<tilt x> <tilt y> <touch 0|1> <frames>", runs the frames and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds a walled level of bricks, a hero and two enemies as GameObjects, then for each typed line
/// sets the tilt and touch, steps the given number of frames and prints the scene. All of this goes
/// through the shared static GameObject.scene list. Solid, AddHero and AddEnemy add to it, Send and
/// Frames call script methods on what it holds, and Show lists it before sending OnGUI. Main sends
/// Start once, before any frame runs.
/// </summary>
public static class Program
{
    static readonly Material Up = new Material { name = "up" };
    static readonly Material Down = new Material { name = "down" };
    static readonly Material Left = new Material { name = "left" };
    static readonly Material Right = new Material { name = "right" };

    public static void Main()
    {
        // Four walls enclose x from -5 to 5 and z from -6 to 6; for example, the left wall is 1
        // wide at x = -5.5, so its inner face is at -5.
        Solid("wall", -5.5f, 0, 1, 13);
        Solid("wall", 5.5f, 0, 1, 13);
        Solid("wall", 0, -6.5f, 12, 1);
        Solid("wall", 0, 6.5f, 12, 1);
        foreach (var (name, x, z) in new[] { ("brik", 0f, -2f), ("brik", -2f, -2f), ("brik1", -3f, 1f), ("brik1", 1f, 2f), ("brik2", 3f, 1f), ("brik2", -1f, 2f) })
        {
            Solid(name, x, z);
        }
        Control hero = AddHero(0, -5);
        AddEnemy(-3, 4, hero.transform);
        AddEnemy(3, 4, hero.transform);
        // Matches the two enemies placed; the tests expect the win marker to show once vragN
        // reaches 0.
        hero.vragN = 2;
        Send("Start");
        Show();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            float?[] input = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Read).ToArray();
            // Read gives null for any field that is not a number, so a line with a bad field, or
            // with other than four fields, is skipped.
            if (input.Length != 4 || input.Contains(null))
            {
                Console.WriteLine("unreadable: " + line);
                continue;
            }
            Input.acceleration = new Vector3(input[0].Value, input[1].Value, 0);
            Input.touch = input[2] != 0;
            // The cast truncates, so "2.9" runs 2 frames, and a negative count runs none.
            Frames((int)input[3]);
            Show();
        }
    }

    /// <summary>
    /// Parses with the invariant culture so that "0.5" reads the same under any system locale.
    /// </summary>
    static float? Read(string number) =>
        float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : null;

    public static GameObject Solid(string name, float x, float z, float width = 1, float depth = 1)
    {
        var solid = new GameObject(name);
        solid.transform.position = new Vector3(x, 0, z);
        solid.transform.localScale = new Vector3(width, 1, depth);
        solid.AddComponent<BoxCollider>();
        // The collider makes the object a raycast target; the material takes the object's name,
        // which Show prints.
        solid.AddComponent<Renderer>().material = new Material { name = name };
        return solid;
    }

    static Transform Marker(string name, float z)
    {
        var marker = new GameObject(name);
        marker.transform.position = new Vector3(0, 1, z);
        return marker.transform;
    }

    public static Control AddHero(float x, float z)
    {
        GameObject tank = Solid("hero", x, z);
        // Replaces the "hero" material that Solid gave, so the tank starts shown as facing up.
        tank.transform.renderer.material = Up;
        Control control = tank.AddComponent<Control>();
        control.hero = tank.transform;
        control.MatUP = Up;
        control.MatDOWN = Down;
        control.MatLEFT = Left;
        control.MatRIGHT = Right;
        control.speed = 0.1f;
        control.win = Marker("win", 20);
        control.fail = Marker("fail", -20);
        control.textP = Marker("textP", 0);
        tank.AddComponent<LivesLabel>().hero = tank.transform;
        tank.AddComponent<fire>().hero = tank.transform;
        return control;
    }

    public static Enemy AddEnemy(float x, float z, Transform hero)
    {
        // The shell has a renderer but no collider, so raycasts pass through it.
        var bullet = new GameObject("Bullet");
        bullet.transform.position = new Vector3(x, 0, z);
        bullet.AddComponent<Renderer>().material = new Material { name = "shell" };
        GameObject tank = Solid("vrag", x, z);
        tank.transform.renderer.material = Down;
        Enemy enemy = tank.AddComponent<Enemy>();
        enemy.hero = hero;
        enemy.Bullet = bullet.transform;
        enemy.EnemyMaterialUp = Up;
        enemy.MatDOWN2 = Down;
        enemy.MatLEFT2 = Left;
        enemy.MatRIGHT2 = Right;
        enemy.speed = 0.05f;
        return enemy;
    }

    // Each frame advances the time by 1/30 s and calls Update on every object still in the scene.
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Time.time += 1 / 30f;
            Send("Update");
        }
    }

    public static void Send(string methodName)
    {
        // Iterates a copy because scripts may destroy objects during the pass, and removing from
        // the list being enumerated would throw; the Contains check skips an object destroyed
        // earlier in the same pass.
        foreach (GameObject g in GameObject.scene.ToArray())
        {
            if (GameObject.scene.Contains(g))
            {
                g.SendMessage(methodName);
            }
        }
    }

    static void Show()
    {
        Console.WriteLine(FormattableString.Invariant($"time {Time.time:0.00}"));
        foreach (GameObject g in GameObject.scene)
        {
            Vector3 p = g.transform.position;
            Renderer renderer = g.transform.renderer;
            // Markers have no renderer and print no material; a disabled renderer is printed as
            // hidden.
            string look = renderer == null ? "" : " " + renderer.material.name + (renderer.enabled ? "" : " hidden");
            Console.WriteLine(FormattableString.Invariant($"{g.name} ({p.x:0.00}, {p.y:0.00}, {p.z:0.00}){look}"));
        }
        // Sent after the positions, so labels print below the scene list.
        Send("OnGUI");
    }
}
