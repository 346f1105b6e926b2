// A plain stand-in for the Unity engine: objects and their components, and the clock, controls and
// layer names, which the host (example/) sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Time {

    public static float time;
    public static float deltaTime;
}

// A button is down where its value is not 0.
public static class Input {

    public static Dictionary<string, float> values = new Dictionary<string, float> ();

    public static float GetAxis (string axisName) => values.GetValueOrDefault (axisName);

    public static bool GetButton (string buttonName) => GetAxis (buttonName) != 0;
}

public static class LayerMask {

    // The project's layer names, each at its layer's number.
    public static string[] names = new string[0];

    public static int NameToLayer (string layerName) => Array.IndexOf (names, layerName);
}

public class GameObject {

    // Every object made since the host last cleared the list.
    public static List<GameObject> all = new List<GameObject> ();

    public string name;
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform;
    List<Component> components = new List<Component> ();

    public GameObject (string name) {
        this.name = name;
        transform = AddComponent<Transform> ();
        all.Add (this);
    }

    public void SetActive (bool value) {
        activeSelf = value;
    }

    public T AddComponent<T> () where T : Component, new () {
        var component = new T { gameObject = this };
        components.Add (component);
        return component;
    }

    public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

    // Calls the method on each script, private ones too; an inactive object gets nothing.
    public void SendMessage (string methodName, object value = null) {
        if (!activeSelf) {
            return;
        }
        foreach (var script in components.OfType<MonoBehaviour> ().ToList ()) {
            var method = script.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke (script, method.GetParameters ().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component {

    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T> () => gameObject.GetComponent<T> ();
}

public class Behaviour : Component {
}

public class MonoBehaviour : Behaviour {
}

// Where an object is: its position is its parent's plus its localPosition. A parent's rotation does
// not turn its children.
public class Transform : Component {

    public Transform parent;
    public Vector3 localPosition;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void Translate (Vector3 translation) {
        position += rotation * translation;
    }
}
