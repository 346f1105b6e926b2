using UnityEngine;

public class CamTarget : MonoBehaviour {

    public Transform target; // The hero

    void Start () {
    
    }

    /// <summary>
    /// Runs in LateUpdate so it follows the hero after this frame's movement.
    /// </summary>
    void LateUpdate () {
        // Lerp current position to target position with time delta
        var speed = 1.5f;
        // Closes 1.5 * deltaTime of the gap each frame, so about 2.5% at 60 fps, easing in behind
        // the hero.
        transform.position = Vector3.Lerp (
            transform.position, target.position, speed * Time.deltaTime);
    }
}
