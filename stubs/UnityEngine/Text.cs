// A plain stand-in for the Unity engine's user interface: setting the text prints it.
using System;

namespace UnityEngine.UI;

public class Text : Behaviour {

    public string text {
        set {
            Console.WriteLine ($"{gameObject.name}: {value}");
        }
    }
}
