/*
 * Builds a scene of two fighters, two note managers at x -5 and 5, stat panels and music on the
 * stub engine, then drives it from standard input one line at a time. Build first makes template
 * objects, clears the scene with Engine.NewScene, then creates the live objects and wires them
 * into one soundControl, which it returns. Main reads each line's words as frame runs, axis values
 * or button presses, runs one more frame, and prints the clock, the six stat texts and every
 * tagged object.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        // The getInfo is reached through playerStats1.parent because Build places Stats1 under the
        // Stats object that holds it.
        getInfo info = Build().playerStats1.parent.GetComponent<getInfo>();
        // Stops at end of input, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] axis = word.Split('=');
                // Numbers are checked before '=', so "0.5" runs Math.Round(0.5 / 0.02) = 25
                // frames; buttons named earlier on the line count only in the first of those
                // frames, because Frame clears Input.pressed.
                if (float.TryParse(word, out float seconds))
                {
                    Engine.Run(seconds);
                }
                else if (axis.Length == 2)
                {
                    // A value that is not a number throws FormatException and ends Main; a word
                    // with two or more '=' falls through to the button case.
                    Input.axes[axis[0]] = float.Parse(axis[1]);
                }
                else
                {
                    Input.pressed.Add(word);
                }
            }
            // One frame always follows the line, so even an empty line moves the clock by 0.02 s.
            Engine.Frame();
            // Untagged objects are skipped; a Player whose PlayerMovement has been removed shows
            // "dead".
            var shown = Engine.objects.Where(o => o.tag != "Untagged").Select(o => $"{o.name} ({o.transform.position.x:0.0}, {o.transform.position.y:0.0})"
                + (o.tag == "Player" ? " hp " + (o.GetComponent<PlayerMovement>()?.health.ToString() ?? "dead") : ""));
            Console.WriteLine($"{Time.time:0.00}s hp spd atk: {info.health.text} {info.speed.text} {info.atk.text} {info.health2.text} {info.speed2.text} {info.atk2.text} | {string.Join(" | ", shown)}");
        }
    }

    public static soundControl Build()
    {
        // Each note takes its own name as its tag, which is how the printout and the tests
        // recognise the three kinds.
        GameObject[] notes = { new GameObject("atk"), new GameObject("spd"), new GameObject("def") };
        foreach (GameObject note in notes)
        {
            note.tag = note.name;
            note.AddComponent<BoxCollider2D>();
            note.AddComponent<FireDown>();
        }
        GameObject effect = new GameObject("Effect");
        effect.AddComponent<ParticleDeathScript>();
        // The blade box is 2 by 0.5 with offset (1, 0), so at scale 1 it spans x 0 to 2 from the
        // weapon's position.
        GameObject weapon = new GameObject("Weapon");
        BoxCollider2D blade = weapon.AddComponent<BoxCollider2D>();
        (blade.size, blade.offset) = (new Vector2(2, 0.5f), new Vector2(1, 0));
        weapon.AddComponent<WeaponControl>();
        // Both fighters share the one weapon template.
        Transform p1 = Fighter("1", weapon), p2 = Fighter("2", weapon);
        // Everything created above is dropped from Engine.objects here, so Frame never runs it; it
        // stays reachable only through the fields it is stored in.
        Engine.NewScene();
        // Tagged MainCamera so GameObject.FindWithTag can find it.
        new GameObject("Camera") { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
        soundControl control = new GameObject("Music").AddComponent<soundControl>();
        (control.p1, control.p2) = (p1, p2);
        control.beatGame = new GameObject("Board").transform;
        // One Buttons object under the board is handed to both managers.
        control.buttons = Child("Buttons", control.beatGame, 0);
        control.manage1 = Manager(control, notes, -5);
        control.manage2 = Manager(control, notes, 5);
        DetectRhythm detect1 = Detector(control.manage1).AddComponent<DetectRhythm>();
        (detect1.player, detect1.playerNum, detect1.specialEffectsSuperDuperGreatness) = (control.p1, "1", effect.transform);
        DetectRhythm_Zenrodor detect2 = Detector(control.manage2).AddComponent<DetectRhythm_Zenrodor>();
        (detect2.player, detect2.playerNum, detect2.specialEffectsSuperDuperGreatness) = (control.p2, "2", effect.transform);
        getInfo info = new GameObject("Stats").AddComponent<getInfo>();
        (info.p1, info.p2) = (control.p1, control.p2);
        // Stats1 and Stats2 must stay children of the getInfo object, since Main finds it through
        // playerStats1.parent.
        Transform stats1 = control.playerStats1 = Child("Stats1", info.transform, 0).transform;
        Transform stats2 = control.playerStats2 = Child("Stats2", info.transform, 0).transform;
        (info.health, info.speed, info.atk) = (Label(stats1), Label(stats1), Label(stats1));
        (info.health2, info.speed2, info.atk2) = (Label(stats2), Label(stats2), Label(stats2));
        control.canvas = new GameObject("Canvas").transform;
        AudioSource song = control.gameObject.AddComponent<AudioSource>();
        song.clip = new AudioClip { length = 30 };
        // Play must come after NewScene reset the clock, so the song plays until time 30.
        song.Play();
        // Spawn points have no parent, so their x is a plain world coordinate.
        control.spwp1 = Child("Spawn1", null, -5).transform;
        control.spwp2 = Child("Spawn2", null, 5).transform;
        control.battleClip = new AudioClip { length = 60 };
        return control;
    }

    static Transform Fighter(string playerNo, GameObject weapon)
    {
        GameObject fighter = new GameObject("P" + playerNo);
        fighter.tag = "Player";
        fighter.AddComponent<BoxCollider2D>();
        fighter.AddComponent<Animator>();
        fighter.AddComponent<CamShake>();
        PlayerMovement movement = fighter.AddComponent<PlayerMovement>();
        (movement.playerNo, movement.weaponOfChoice) = (playerNo, weapon);
        return fighter.transform;
    }

    static Transform Manager(soundControl control, GameObject[] notes, float x)
    {
        RythmControl rhythm = Child("Manager", control.beatGame, x).AddComponent<RythmControl>();
        (rhythm.ObjectsToSpawn, rhythm.Buttons) = (notes, control.buttons);
        return rhythm.transform;
    }

    /// <summary>
    /// Passing the manager's own world x puts the 3 by 1 trigger box exactly on its manager.
    /// </summary>
    static GameObject Detector(Transform manager)
    {
        BoxCollider2D box = Child("Detector", manager, manager.position.x).AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(3, 1), true);
        return box.gameObject;
    }

    static Text Label(Transform panel)
    {
        return Child("Text", panel, 0).AddComponent<Text>();
    }

    /// <summary>
    /// Position is set before SetParent, which keeps world position, so x is always a world
    /// coordinate: a detector under a manager at 5 gets world x 5 and local x 0.
    /// </summary>
    static GameObject Child(string name, Transform parent, float x)
    {
        GameObject child = new GameObject(name);
        child.transform.position = new Vector3(x, 0, 0);
        child.transform.SetParent(parent);
        return child;
    }
}
