// A plain stand-in for the Unity engine: sound, animation, particles and the user interface. There
// is no speaker or screen, so each prints a line of what the player would hear or see.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioClip {

    public string name;

    public AudioClip (string name) {
        this.name = name;
    }
}

public class AudioSource : Behaviour {

    public AudioClip clip;
    public float time;

    public void Play () {
        Console.WriteLine ($"{gameObject.name}: plays {clip?.name}");
    }
}

// No state machine here consumes a trigger, so it stays set and setting it again shows nothing.
public class Animator : Behaviour {

    HashSet<string> triggers = new HashSet<string> ();

    public void SetTrigger (string name) {
        if (triggers.Add (name)) {
            Console.WriteLine ($"{gameObject.name}: {name}");
        }
    }
}

public class ParticleSystem : Component {

    public bool isPlaying { get; private set; }

    public void Play () {
        if (!isPlaying) {
            Console.WriteLine ($"{gameObject.name}: plays");
        }
        isPlaying = true;
    }
}

public class CanvasGroup : Behaviour {

    public float alpha = 1;
}
