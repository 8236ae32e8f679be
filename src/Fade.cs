/*
 * Fades this UI Image's alpha over 1.5 s using scaled time: FadeIn to transparent, FadeOut to
 * opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

    
    Image faderImage;

    // Use this for initialization
    void Start()
    {
        faderImage = GetComponent<Image>();
    }

    public void FadeIn()
    {
        faderImage.CrossFadeAlpha(0f, 1.5f, false);
    }

    void FadeOut()
    {
        faderImage.CrossFadeAlpha(1f, 1.5f, false);
    }

}
