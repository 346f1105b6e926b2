using UnityEngine;

/// <summary>
/// Carries the hero along by the platform's movement each frame, whether the platform is driven by
/// animation or by script.
/// </summary>
public class MovingPlatform : MonoBehaviour {

    Vector3 prevPosition;
    Vector3 moveDelta;
    bool heroOnPlatform;
    Transform heroTransform;

    void Start () {
    
    }

    void Update () {

        // Get movement delta from current and last position
        moveDelta = transform.position - prevPosition;

        // If the hero is on the platform, move them using the movement delta
        if (heroOnPlatform) {
            heroTransform.position += moveDelta;
        }

        // Save current position for next frame
        prevPosition = transform.position;
    }

    void OnCollisionEnter (Collision other) {
        Hero hero = other.gameObject.GetComponent<Hero> ();

        // Relies on Hero's onMovingPlatform from the last physics step, so a side hit does not
        // attach the hero.
        if (hero != null && hero.onMovingPlatform) {
            heroTransform = hero.transform;
            heroOnPlatform = true;
        }
    }

    void OnCollisionExit (Collision other) {
        if (other.transform == heroTransform) {
            heroOnPlatform = false;
        }
    }
}
