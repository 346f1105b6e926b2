// The host's part, in place of the Unity editor: builds the level as its scene would, runs the frame
// loop and takes the player's controls as typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Reads typed control lines until the input ends, plays each on one Level and prints the status it
// returns. Level's constructor builds and wires every object of the scene, then sends Start to all
// of them. Play runs whole frames: it sets the clock and controls, moves the platform, then sends
// FixedUpdate, runs the physics step, and sends Update and LateUpdate, in that order. Time, Input,
// LayerMask.names and GameObject.all are static and shared by everything, so building a Level
// clears the objects and clock of any earlier one.
var level = new Level ();
Console.WriteLine ("Type a line each: horizontal vertical jump frames");
string line;
while ((line = Console.ReadLine ()) != null) {
    Console.WriteLine (level.Play (line));
}

public class Level {

    public Hero hero;
    public CamTarget camTarget;
    public Transform movingPlatform;
    public SliderPlatform slider;
    public Button button;
    public FadeTitle title;

    public Level () {
        // Send and the physics step both walk GameObject.all, so without this an earlier level's
        // objects would keep getting messages and colliding.
        GameObject.all.Clear ();
        Time.time = 0;
        // Layer numbers are indexes into this array, so Ground is 1, Slider 2 and MovingPlatform
        // 3; Box looks its layer names up here.
        LayerMask.names = new[] { "Default", "Ground", "Slider", "MovingPlatform" };
        Box ("Ground", "Ground", new Vector3 (0, -0.5f, 0), new Vector3 (40, 1, 40));

        var heroObject = Make ("Hero", new Vector3 (0, 0.5f, 0));
        heroObject.AddComponent<Rigidbody> ();
        // The hero's centre is at 0.5 and it is 1 high, so its feet start exactly on the ground's
        // top at y 0; the physics step counts that as touching.
        heroObject.AddComponent<CapsuleCollider> ().size = new Vector3 (0.5f, 1, 0.5f);
        heroObject.AddComponent<AudioSource> ();
        hero = heroObject.AddComponent<Hero> ();
        // The upper body is parented to the hero, so its 0.4 is an offset that moves with the
        // hero.
        hero.upperBody = Make ("UpperBody", new Vector3 (0, 0.4f, 0), hero.transform).transform;
        hero.jumpSound = new AudioClip ("jump");
        hero.landingSound = new AudioClip ("landing");

        camTarget = Make ("CamTarget", hero.transform.position).AddComponent<CamTarget> ();
        camTarget.target = hero.transform;

        // Its top is above the hero's knees.
        movingPlatform = Box ("MovingPlatform", "MovingPlatform", new Vector3 (0, 0.45f, 5), new Vector3 (3, 0.3f, 2)).transform;
        // Play sets this platform's position every frame, so it moves without a Rigidbody; the
        // physics step pushes the hero out of it like any solid box.
        movingPlatform.gameObject.AddComponent<MovingPlatform> ();

        var sliderObject = Box ("Slider", "Slider", new Vector3 (0, 0.3f, 0), new Vector3 (2, 0.2f, 2), Make ("SliderBase", new Vector3 (5, 0, 0)).transform);
        sliderObject.AddComponent<AudioSource> ().clip = new AudioClip ("sinking");
        slider = sliderObject.AddComponent<SliderPlatform> ();
        slider.raiseAnimator = Add<Animator> ("Gate");
        slider.sandParticles = new[] { Add<ParticleSystem> ("SliderSand1"), Add<ParticleSystem> ("SliderSand2") };

        var switchObject = Box ("Switch", "Default", new Vector3 (0, 0.1f, 0), new Vector3 (1, 1, 1), Make ("SwitchBase", new Vector3 (-5, 0, 0)).transform);
        // As a trigger, the switch lets the hero walk in, and the physics step sends
        // OnTriggerEnter once per entry instead of pushing.
        switchObject.GetComponent<Collider> ().isTrigger = true;
        switchObject.AddComponent<AudioSource> ().clip = new AudioClip ("click");
        button = switchObject.AddComponent<Button> ();
        button.raiseAudioSource = Add<AudioSource> ("Raise");
        button.raiseAudioSource.clip = new AudioClip ("raise");
        button.raiseAnimators = new[] { Add<Animator> ("Bridge"), Add<Animator> ("Stairs") };
        button.sandParticles = new[] { Add<ParticleSystem> ("SwitchSand1"), Add<ParticleSystem> ("SwitchSand2") };
        button.time = Add<Text> ("Time");

        title = Add<FadeTitle> ("Title");
        title.gameObject.AddComponent<CanvasGroup> ();
        title.startButton = button;
        // Start is sent only after everything is built, so each script's Start sees the fields
        // assigned above.
        Send ("Start");
    }

    /// <summary>
    /// The parent is set before localPosition, and position adds the parent's position, so
    /// localPosition is an offset: (0, 0.3, 0) under (5, 0, 0) lands at (5, 0.3, 0).
    /// </summary>
    static GameObject Make (string name, Vector3 localPosition = default, Transform parent = null) {
        var made = new GameObject (name);
        made.transform.parent = parent;
        made.transform.localPosition = localPosition;
        return made;
    }

    static T Add<T> (string name) where T : Component, new () => Make (name).AddComponent<T> ();

    static GameObject Box (string name, string layer, Vector3 localPosition, Vector3 size, Transform parent = null) {
        var box = Make (name, localPosition, parent);
        box.layer = LayerMask.NameToLayer (layer);
        box.AddComponent<BoxCollider> ().size = size;
        return box;
    }

    /// <summary>
    /// The ToList copy lets a script make objects while the message goes round; inactive objects
    /// ignore it in SendMessage.
    /// </summary>
    static void Send (string message) {
        foreach (var made in GameObject.all.ToList ()) {
            made.SendMessage (message);
        }
    }

    // Plays one typed line, a frame of 0.02 s at a time, and answers with the status, or with a hint
    // where it can't be read.
    public string Play (string line) {
        // A word that isn't a number becomes NaN, so the single check below catches both a wrong
        // count and a bad word: "1 0 x 5" gets the hint.
        var numbers = line.Split (' ', StringSplitOptions.RemoveEmptyEntries)
            .Select (word => float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN).ToArray ();
        if (numbers.Length != 4 || numbers.Any (float.IsNaN)) {
            return "Can't read \"" + line + "\": type horizontal vertical jump frames, as in 1 0 0 50";
        }
        // The frame count is compared as a float: 2.5 runs 3 frames, and 0 or less runs none but
        // still answers.
        for (int frame = 0; frame < numbers[3]; frame++) {
            Time.deltaTime = 0.02f;
            Time.time += Time.deltaTime;
            Input.values["Horizontal"] = numbers[0];
            Input.values["Vertical"] = numbers[1];
            Input.values["Jump"] = numbers[2];
            // The moving platform's to and fro, in place of its animation.
            movingPlatform.position = new Vector3 (Mathf.Sin (Time.time), 0.45f, 5);
            // FixedUpdate runs before the physics step, so forces added there act in this step;
            // Update and LateUpdate then see the moved positions.
            Send ("FixedUpdate");
            Physics.Simulate (Time.deltaTime);
            Send ("Update");
            Send ("LateUpdate");
        }
        string floors = (hero.grounded ? " Ground" : "") + (hero.onSlider ? " Slider" : "") + (hero.onMovingPlatform ? " MovingPlatform" : "");
        // While active, the title shows its alpha; once deactivated it shows "off". Because floors
        // starts with a space, the status reads "on" followed directly by its list.
        return $"time {Time.time:F2}  hero {hero.transform.position} on{(floors == "" ? " no floor" : floors)}  camera target {camTarget.transform.position}"
            + $"  title {(title.gameObject.activeSelf ? title.GetComponent<CanvasGroup> ().alpha.ToString ("F2") : "off")}  switch {(button.pressed ? "pressed" : "not pressed")}";
    }
}
