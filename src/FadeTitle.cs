/*
 * Fades the title out once fadeStart seconds pass or the start button is pressed, then deactivates
 * it at zero alpha.
 */
using UnityEngine;

public class FadeTitle : MonoBehaviour {

    private CanvasGroup titleCanvasGroup;
    public Button startButton;
    public float fadeStart = 15f;
    public float fadeSpeed = 1f;

    void Start () {
        titleCanvasGroup = GetComponent<CanvasGroup>();
    }

    void Update () {
        if (Time.time > fadeStart || startButton.pressed)
        {
            if (titleCanvasGroup.gameObject.activeSelf)
            {
                // Alpha drops by fadeSpeed per second; with fadeSpeed 1 a fade from 1 to 0 takes
                // about one second.
                titleCanvasGroup.alpha-=fadeSpeed*Time.deltaTime;
            }
        }

        if (titleCanvasGroup.alpha <= 0)
        {
            titleCanvasGroup.gameObject.SetActive(false);
        }
    }
}
