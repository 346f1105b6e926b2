/*
 * On the first collider entering its trigger, shows the run time, plays both sounds, raises each
 * linked animator, starts the sand particles and sinks the button; pressed makes it one-shot and
 * also starts the title fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button : MonoBehaviour {

    public Animator[] raiseAnimators;
    public ParticleSystem[] sandParticles;
    public bool pressed = false;
    AudioSource audioSource;
    public AudioSource raiseAudioSource;

    public Text time;

    void Start () {
        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter (Collider other)
    {
        if (!pressed)
        {
            if(time != null)
                time.text = "YOUR TIME WAS " + Time.time.ToString("F2") + " SECONDS. GOOD JOB!";

            audioSource.Play();
            raiseAudioSource.Play();

            foreach (var a in raiseAnimators)
            {
                a.SetTrigger("Raise");
            }

            foreach (var s in sandParticles)
            {
                s.Play();
            }

            transform.localPosition = new Vector3(0, -0.2f, 0);

            pressed = true;
        }
    }
}
