/*
 * Scales a UI element up while the pointer hovers over it and back down when the pointer leaves,
 * using short DOTween tweens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAnimations : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Grows to 110% over 0.1 s; the link kills the tween if the object is destroyed
        // mid-animation.
        transform.DOScale(1.1f, 0.1f).SetEase(Ease.InOutSine).SetLink(gameObject,LinkBehaviour.KillOnDestroy);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(1f, 0.1f).SetEase(Ease.InOutSine).SetLink(gameObject,LinkBehaviour.KillOnDestroy);
    }
}
