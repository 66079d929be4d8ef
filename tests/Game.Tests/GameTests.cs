// The game run the way the example runs it: scripts on GameObjects, Start, then frames.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this resets the static scene, clock and input
    /// that every test shares; because that state is static, parallel test runs are disabled for
    /// the assembly.
    /// </summary>
    public GameTests()
    {
        GameObject.scene.Clear();
        Time.time = 0;
        Input.acceleration = new Vector3(0, 0, 0);
        Input.touch = false;
    }

    static bool InScene(GameObject g) => GameObject.scene.Contains(g);

    [Fact]
    public void TiltMovesTheHeroAStepAFrameUntilSomethingIsAhead()
    {
        Control hero = Program.AddHero(0, 0);
        Program.Send("Start");
        Input.acceleration = new Vector3(0, 0.3f, 0);
        Program.Frames(3);
        // A tilt of 0.3 on y moves the hero one speed step of 0.1 a frame along z, so 3 frames
        // give 0.3.
        Assert.Equal(0.3f, hero.transform.position.z, 3);
        Assert.Equal("up", hero.facing);
        Assert.Equal("up", hero.transform.renderer.material.name);
        // The wall's near face is at z 0.7, 0.4 ahead of the hero's centre; the test expects no
        // further step from there.
        Program.Solid("wall", 0, 1.2f);
        Program.Frames(2);
        Assert.Equal(0.3f, hero.transform.position.z, 3);
    }

    [Fact]
    public void TiltIsReadFromTheStartPoseWithADeadZoneAndXBeforeY()
    {
        Input.acceleration = new Vector3(0.5f, 0.5f, 0);
        Control hero = Program.AddHero(0, 0);
        Program.Send("Start");
        // The pose at Start, (0.5, 0.5), is the reference; this tilt differs from it by 0.15 on
        // each axis and must not move the hero.
        Input.acceleration = new Vector3(0.65f, 0.35f, 0);
        Program.Frames(1);
        Assert.Equal(new Vector3(0, 0, 0), hero.transform.position);
        // Now both axes differ by 0.3; only the x step is expected, one step of 0.1 toward -x,
        // shown with the right material.
        Input.acceleration = new Vector3(0.8f, 0.8f, 0);
        Program.Frames(1);
        Assert.Equal(-0.1f, hero.transform.position.x, 3);
        Assert.Equal(0, hero.transform.position.z);
        Assert.Equal("right", hero.transform.renderer.material.name);
    }

    [Fact]
    public void ATapBreaksABrikThenAVragInLine()
    {
        Control hero = Program.AddHero(0, 0);
        GameObject brik = Program.Solid("brik", 0, 2);
        GameObject vrag = Program.Solid("vrag", 0, 4);
        Program.Send("Start");
        Input.touch = true;
        Program.Frames(1);
        // The first frame's shot removes the nearer brik at z 2.
        Assert.False(InScene(brik));
        // With touch still held, 40 more frames (1.33 s) leave room for a second shot down the now
        // open line to the vrag at z 4.
        Program.Frames(40);
        Assert.False(InScene(vrag));
        Assert.Equal(2, hero.vragN);
    }

    [Fact]
    public void ShotsAreOneASecondAtMost()
    {
        Program.AddHero(0, 0);
        GameObject far = Program.Solid("brik", 0, 4);
        Program.Solid("brik", 0, 2);
        Program.Send("Start");
        Input.touch = true;
        // Frames are 1/30 s, so 25 frames reach only 0.83 s, too soon for a second shot at the far
        // brik after the first shot removed the near one; 10 more frames reach 1.17 s.
        Program.Frames(25);
        Assert.True(InScene(far));
        Program.Frames(10);
        Assert.False(InScene(far));
    }

    [Theory]
    [InlineData("brik1")]
    [InlineData(null)]
    public void AShotAtNothingOrAtAnotherBrickBreaksNothing(string name)
    {
        Control hero = Program.AddHero(0, 0);
        GameObject target = name == null ? null : Program.Solid(name, 0, 2);
        Program.Send("Start");
        Input.touch = true;
        Program.Frames(1);
        // nameAttack holds the hit object's name, or null when the ray hits nothing; a brik1 is
        // hit yet stays in the scene.
        Assert.Equal(name, hero.nameAttack);
        Assert.True(target == null || InScene(target));
    }

    [Fact]
    public void TheRoundEndsWithTheFailOrTheWinMarkerOnTextP()
    {
        Control hero = Program.AddHero(0, 0);
        Program.Send("Start");
        hero.live = 0;
        Program.Frames(1);
        // The fail marker sits at z -20, the win marker at z 20.
        Assert.Equal(hero.textP.position, hero.fail.position);
        Assert.NotEqual(hero.textP.position, hero.win.position);
        // With live still 0, vragN 0 must move textP to the win marker, so the win case prevails
        // when both hold.
        hero.vragN = 0;
        Program.Frames(1);
        Assert.Equal(hero.textP.position, hero.win.position);
    }

    [Fact]
    public void NothingMovesOrShootsOnceTheHeroHasNoLives()
    {
        Control hero = Program.AddHero(0, 0);
        GameObject brik = Program.Solid("brik", 0, 2);
        Enemy enemy = Program.AddEnemy(3, 3, hero.transform);
        Program.Solid("wall", 3, 0);
        Program.Send("Start");
        // Tilt and touch are set to provoke movement and a shot; with live at 0, positions and the
        // brik must stay unchanged over 10 frames.
        hero.live = 0;
        Input.acceleration = new Vector3(0, 0.5f, 0);
        Input.touch = true;
        Program.Frames(10);
        Assert.Equal(new Vector3(0, 0, 0), hero.transform.position);
        Assert.True(InScene(brik));
        Assert.Equal(new Vector3(3, 0, 3), enemy.transform.position);
    }

    [Fact]
    public void TheLabelShowsTheHerosLives()
    {
        Control hero = Program.AddHero(0, 0);
        hero.live = 2;
        var screen = new StringWriter();
        // GUI.Label writes to the console, so swapping Console.Out captures the label; the real
        // writer is restored before asserting, so a failure leaves no output redirected.
        TextWriter console = Console.Out;
        Console.SetOut(screen);
        Program.Send("OnGUI");
        Console.SetOut(console);
        Assert.Equal("Жизни: 2" + Environment.NewLine, screen.ToString());
    }

    [Fact]
    public void AnEnemyPatrolsByItsSpeedUntilAnObstacleIsNear()
    {
        // The hero at (3, 3) is off both the enemy's row and its column; the enemy moves 0.05 a
        // frame toward -z, so 10 frames give -0.5.
        Enemy enemy = Program.AddEnemy(0, 0, Program.AddHero(3, 3).transform);
        Program.Send("Start");
        Program.Frames(10);
        Assert.Equal(-0.5f, enemy.transform.position.z, 3);
        Program.Solid("wall", 0, -3);
        Program.Frames(35);
        float stop = enemy.transform.position.z;
        // The wall spans z -3.5 to -2.5; unchecked, 35 more frames would reach -2.25, so the stop
        // is expected near -2, about 0.5 short of the wall's face.
        Assert.InRange(stop, -2.06f, -1.94f);
        Program.Frames(10);
        Assert.Equal(stop, enemy.transform.position.z);
    }

    [Fact]
    public void AnEnemyTurnsToTheHeroInLineAndShoots()
    {
        Control hero = Program.AddHero(3, 0);
        Enemy enemy = Program.AddEnemy(0, 0, hero.transform);
        Program.Send("Start");
        // Hero and enemy share the row z 0, so one frame costs the hero a life (3 down to 2, going
        // by the next test) and shows the shell.
        Program.Frames(1);
        Assert.Equal(2, hero.live);
        Assert.Equal("left", enemy.transform.renderer.material.name);
        Assert.True(enemy.Bullet.renderer.enabled);
        // The shell stays visible through 14 frames (0.47 s) and is hidden by 19 frames (0.63 s).
        Program.Frames(13);
        Assert.True(enemy.Bullet.renderer.enabled);
        Program.Frames(5);
        Assert.False(enemy.Bullet.renderer.enabled);
    }

    [Fact]
    public void ABrickBetweenShieldsTheHero()
    {
        Control hero = Program.AddHero(3, 0);
        // A brik1 at x 1.5 lies between the enemy at 0 and the hero at 3; no life is lost and the
        // brick stays.
        GameObject brik = Program.Solid("brik1", 1.5f, 0);
        Program.AddEnemy(0, 0, hero.transform);
        Program.Send("Start");
        Program.Frames(1);
        Assert.Equal(3, hero.live);
        Assert.True(InScene(brik));
    }

    [Theory]
    [InlineData("brik1")]
    [InlineData("brik2")]
    [InlineData("wall")]
    public void AnEnemyShotBreaksBrik1OrBrik2AndEndsTheAttackOnAnythingElse(string name)
    {
        Enemy enemy = Program.AddEnemy(0, 0, Program.AddHero(3, 3).transform);
        GameObject target = Program.Solid(name, 2, 0);
        Program.Send("Start");
        // Shoot is called directly along +x toward the target at x 2, with the attack flag set
        // first; a brik1 or brik2 is removed and the attack goes on, while a wall stays and ends
        // the attack.
        enemy.IsAttacking = true;
        enemy.Shoot(new Vector3(1, 0, 0));
        bool brick = name != "wall";
        Assert.Equal(!brick, InScene(target));
        Assert.Equal(brick, enemy.IsAttacking);
    }

    [Fact]
    public void ChooseDirectionPicksOnlyAnOpenDirection()
    {
        Enemy enemy = Program.AddEnemy(0, 0, Program.AddHero(4, 4).transform);
        // Walls touch the enemy at z 1, z -1 and x 1, and one more stands 3 away at x -3.
        Program.Solid("wall", 0, 1);
        Program.Solid("wall", 0, -1);
        Program.Solid("wall", 1, 0);
        Program.Solid("wall", -3, 0);
        Program.Send("Start");
        // ChooseDirection draws from Random, so 30 calls sample its choices; each one must be down
        // or right.
        for (int i = 0; i < 30; i++)
        {
            enemy.ChooseDirection();
            Assert.Contains(enemy.CurrentDirection, new[] { "down", "right" });
        }
    }

    [Fact]
    public void GopulMovesItsObjectByHeadingTimesItsSpeed()
    {
        // A bare GameObject carries only a gopul; its Heading starts at zero, so two frames leave
        // it in place.
        gopul mover = new GameObject("pul").AddComponent<gopul>();
        Program.Send("Start");
        Program.Frames(2);
        Assert.Equal(new Vector3(0, 0, 0), mover.transform.position);
        mover.Heading = new Vector3(1, 0, -2);
        Program.Frames(2);
        // A heading of (1, 0, -2) over 2 frames gives (0.2, 0, -0.4), which is 0.1 of the heading
        // per frame.
        Assert.Equal(0.2f, mover.transform.position.x, 3);
        Assert.Equal(-0.4f, mover.transform.position.z, 3);
    }
}
