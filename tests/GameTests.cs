/*
 * xUnit tests that build the example scene with Game.Build and step the stub engine frame by
 * frame, setting Input.axes and Input.pressed to play both note lanes and the battle that follows.
 * Each test starts from Build, whose NewScene clears the shared static objects, axes and clock,
 * while each Frame clears Input.pressed. The helpers at the end find objects by tag or name, read
 * stats in health, speed, attack order, press buttons for one frame and wait for a note to reach a
 * detector.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// The order matters: Kind(note) indexes Stats, so def pairs with health, spd with speed and
    /// atk with attack.
    /// </summary>
    static readonly string[] kinds = { "def", "spd", "atk" };

    [Fact]
    public void NotesFallInTheLaneOfTheirKind()
    {
        Game.Build();
        Engine.Run(3.1f);
        GameObject[] notes = Objects(kinds);
        // Expects exactly two notes, lane -5 first, each shifted by its kind: an atk note in lane
        // -5 sits at -4, and -4 + 2 - 1 = -5.
        Assert.Equal(new[] { -5f, 5f }, notes.Select(n => n.transform.position.x + Kind(n) - 1));
        float y = notes[0].transform.position.y;
        Engine.Run(1);
        // One second later the first note is 5 units lower, to three decimals.
        Assert.Equal(y - 5, notes[0].transform.position.y, 3);
    }

    [Fact]
    public void PlayerOneHitAddsFourAndShowsTheEffectForHalfASecondAndMissTakesOneDownToThree()
    {
        soundControl music = Game.Build();
        Hit(music.manage1, "1");
        GameObject note = Hit(music.manage1, "1");
        Assert.Equal(11, Stats(music.p1)[Kind(note)]);
        Engine.Run(0.48f);
        // Two effect clones still exist at 0.48 s and none remain 0.06 s later.
        Assert.Equal(2, Objects("Effect(Clone)").Length);
        Engine.Run(0.06f);
        Assert.Empty(Objects("Effect(Clone)"));
        Assert.DoesNotContain(note, Engine.objects);
        // With no note at the detector each press is a miss: the stat sum reads 16 after the
        // first, falls by one per press and holds at 9 from the eighth on.
        for (int i = 0; i < 9; i++)
        {
            Press("Red1", "Green1", "Blue1");
            Assert.Equal(Math.Max(9, 16 - i), Stats(music.p1).Sum());
        }
    }

    [Fact]
    public void PlayerTwoHitAddsItsGainAndStopsAtTheCap()
    {
        soundControl music = Game.Build();
        GameObject note = Hit(music.manage2, "2");
        // Expected value after one hit, indexed by kind in def, spd, atk order.
        Assert.Equal(new[] { 5, 9, 9 }[Kind(note)], Stats(music.p2)[Kind(note)]);
        PlayerMovement player = music.p2.GetComponent<PlayerMovement>();
        (player.attack, player.speed, player.health) = (30, 30, 30);
        Engine.Run(1);
        GameObject capped = Hit(music.manage2, "2");
        // The hit kind stays at the cap of 30 while the other two read 29.
        Assert.Equal(kinds.Select(kind => kind == capped.tag ? 30f : 29f), Stats(music.p2));
    }

    [Fact]
    public void StatsTextsShowBothPlayers()
    {
        soundControl music = Game.Build();
        Hit(music.manage1, "1");
        getInfo info = music.playerStats1.parent.GetComponent<getInfo>();
        // The six texts must parse to player 1's stats then player 2's, in health, speed, attack
        // order.
        Assert.Equal(Stats(music.p1).Concat(Stats(music.p2)), new[] { info.health, info.speed, info.atk, info.health2, info.speed2, info.atk2 }.Select(t => float.Parse(t.text)));
    }

    [Fact]
    public void FireOneStartsTheBattle()
    {
        soundControl music = Game.Build();
        Engine.Run(3.1f);
        music.p1.GetComponent<PlayerMovement>().health = 25;
        Press("Fire1");
        Assert.Empty(Objects("def", "spd", "atk", "Manager", "Buttons", "Canvas"));
        GameObject[] fighters = Objects("Player");
        Assert.Equal(new[] { -5f, 5f }, fighters.Select(f => f.transform.position.x));
        // Scale y is compared rounded to three places; player 1's health was set to 25 beforehand.
        Assert.Equal(new[] { 2.7, 0.7 }, fighters.Select(f => Math.Round(f.transform.localScale.y, 3)));
        Assert.Equal(fighters.Reverse().Select(f => f.transform), fighters.Select(f => f.GetComponent<PlayerMovement>().target));
        // Both stat panels are moved out to x -100 and 100.
        Assert.Equal(new[] { -100f, 100f }, new[] { music.playerStats1.position.x, music.playerStats2.position.x });
        Engine.Frame();
        Assert.True(music.beatGame.position.y < 0);
        Assert.Equal(music.battleClip, music.GetComponent<AudioSource>().clip);
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SongEndStartsTheBattle()
    {
        Game.Build();
        // The song clip from Build lasts 30 s, so the fighters appear between 29.9 s and 30.1 s.
        Engine.Run(29.9f);
        Assert.Empty(Objects("Player"));
        Engine.Run(0.2f);
        Assert.Equal(2, Objects("Player").Length);
    }

    [Fact]
    public void FighterMovesAtItsSpeedAndJumpDoublesIt()
    {
        Transform fighter = Battle()[0].transform;
        Input.axes["Horizontal1"] = 1;
        Engine.Run(1);
        // From spawn x -5, one second of Horizontal1 = 1 reaches -2, 3 units per second; with
        // Jump1 the next second adds 6.
        Assert.Equal(-2, fighter.position.x, 3);
        Input.axes["Jump1"] = 1;
        Engine.Run(1);
        Assert.Equal(4, fighter.position.x, 3);
    }

    [Fact]
    public void FireSpawnsTheWeaponTurnedTowardTheTargetForAQuarterSecond()
    {
        GameObject fighter = Battle()[1];
        fighter.GetComponent<PlayerMovement>().attack = 20;
        Press("Fire2");
        Transform weapon = Objects("Weapon(Clone)").Single().transform;
        Assert.Equal(fighter.transform, weapon.parent);
        // Checked: world x 5 at fighter 2, rotation z -1, scale x 3 and the fighter's attack
        // copied to the weapon, all rounded to three places.
        Assert.Equal(new[] { 5, -1, 3.0, 20 }, new[] { weapon.position.x, weapon.rotation.z, weapon.localScale.x, weapon.GetComponent<WeaponControl>().attack }.Select(v => Math.Round(v, 3)));
        Engine.Run(0.2f);
        Assert.Single(Objects(weapon.name));
        Engine.Run(0.1f);
        Assert.Empty(Objects(weapon.name));
    }

    [Fact]
    public void WeaponHitsTheOtherFighterOnceShakesTheCameraAndKillsBelowZero()
    {
        GameObject[] fighters = Battle();
        Transform camera = GameObject.FindWithTag("MainCamera").transform;
        (fighters[0].GetComponent<PlayerMovement>().health, fighters[1].GetComponent<PlayerMovement>().attack) = (10, 10);
        Input.axes["Horizontal2"] = -1;
        Engine.Run(2);
        Input.axes["Horizontal2"] = 0;
        Press("Fire2");
        Engine.Frame();
        Assert.NotEqual(0, camera.position.x);
        Engine.Run(0.8f);
        Assert.Equal(new[] { 0, 3 }, fighters.Select(f => f.GetComponent<PlayerMovement>().health));
        Assert.Equal(new[] { 0f, 0f }, new[] { camera.position.x, camera.position.y });
        Press("Fire2");
        Engine.Frame();
        // Components removed at the end of the frame make GetComponent return null, matching the
        // three null entries.
        Assert.Equal(new Component[3], new Component[] { fighters[0].GetComponent<BoxCollider2D>(), fighters[0].GetComponent<Animator>(), fighters[0].GetComponent<PlayerMovement>() });
        Assert.Equal(90, fighters[0].transform.rotation.x);
    }

    /// <summary>
    /// Matches either the tag or the name, so one call can mix note tags with object names.
    /// </summary>
    static GameObject[] Objects(params string[] tagsOrNames) => Engine.objects.Where(o => tagsOrNames.Contains(o.tag) || tagsOrNames.Contains(o.name)).ToArray();

    static int Kind(GameObject note) => Array.IndexOf(kinds, note.tag);

    static float[] Stats(Transform player)
    {
        PlayerMovement stats = player.GetComponent<PlayerMovement>();
        return new[] { stats.health, stats.speed, stats.attack };
    }

    /// <summary>
    /// The press lasts exactly one frame, since Frame clears Input.pressed at its end.
    /// </summary>
    static void Press(params string[] buttons)
    {
        Input.pressed.UnionWith(buttons);
        Engine.Frame();
    }

    static GameObject Hit(Transform manager, string playerNum)
    {
        GameObject note;
        // Waits for a note on the manager's side (the product of the x values is positive) within
        // 0.5 of y 0, the detector row; it never returns if no such note arrives.
        while ((note = Objects(kinds).FirstOrDefault(n => n.transform.position.x * manager.position.x > 0 && Math.Abs(n.transform.position.y) < 0.5f)) == null)
        {
            Engine.Frame();
        }
        Press("Red" + playerNum, "Green" + playerNum, "Blue" + playerNum);
        return note;
    }

    /// <summary>
    /// The extra frame after Fire1 lets the battle set-up run before the fighters are collected.
    /// </summary>
    static GameObject[] Battle()
    {
        Game.Build();
        Press("Fire1");
        Engine.Frame();
        return Objects("Player");
    }
}
