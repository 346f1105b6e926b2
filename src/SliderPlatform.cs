/*
 * Sinks the platform while the hero stands on it, carrying the hero down by the same step each
 * frame, and once it reaches bottomYPos raises the linked animator and plays the sand particles.
 * Collision callbacks set falling and record the hero; the sound plays only on the first contact.
 */
using UnityEngine;

public class SliderPlatform : MonoBehaviour {

    public Animator raiseAnimator;
    public ParticleSystem[] sandParticles;
    public float bottomYPos = 0.07f;
    public bool falling = false;
    float fallSpeed = 5;
    Transform heroTransform;
    AudioSource audioSource;
    bool playedAudio = false;

    void Start () {
        audioSource = GetComponent<AudioSource>();
    }

    void Update () {
        if (falling) {
            if (transform.localPosition.y > bottomYPos) {
                var step = new Vector3 (0, -fallSpeed * Time.deltaTime, 0);
                transform.Translate (step);
                heroTransform.Translate (step);
            }
        }

         // This check runs every frame at the bottom, so the trigger and particle Play calls
         // repeat each frame while it stays there.
         if(transform.localPosition.y <= bottomYPos)
        {
            raiseAnimator.SetTrigger("Raise");

            foreach(var s in sandParticles)
            {
                s.Play();
            }
        }
    }

    void OnCollisionStay (Collision other) {

        Hero hero = other.gameObject.GetComponent<Hero> ();

        if (hero != null && hero.onSlider) {
            heroTransform = other.transform;
            falling = true;        

            if(!playedAudio)
            {
                audioSource.Play();
                playedAudio = true;
            }   
        }
    }

    void OnCollisionExit (Collision other) {
        if (other.transform == heroTransform) {
            falling = false;
        }
    }
}
