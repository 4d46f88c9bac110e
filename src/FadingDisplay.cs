/*
 * Full-screen image that tweens its alpha, reachable through a static Instance set in Awake. Each
 * fade enables the image, tweens it over fadeTime after an optional delay, then hides the image
 * and runs the callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FadingDisplay : MonoBehaviour
{
    private Image image;
    public static FadingDisplay Instance { get; private set; }
    public float fadeTime = 0.3f;
    
    private void Awake()
    {
        Instance = this;
        image = GetComponent<Image>();
        // Hidden until a fade starts so it does not cover the view.
        image.enabled = false;
    }
    
    public void FadeIn(UnityAction onComplete, float delay = 0f)
    {
        image.enabled = true;
        image.DOFade(1f, fadeTime).SetDelay(delay)
            .OnComplete(() =>
            {
                // The image is disabled even after fading to full opacity, so the covered screen
                // lasts only until this completion runs.
                image.enabled = false;
                onComplete?.Invoke();
            });
    }
    
    public void FadeOut(UnityAction onComplete, float delay = 0f)
    {
        image.enabled = true;
        image.DOFade(0f, fadeTime).SetDelay(delay).SetLink(gameObject,LinkBehaviour.KillOnDestroy)
            .OnComplete(() =>
            {
                image.enabled = false;
                onComplete?.Invoke();
            });
    }
}
