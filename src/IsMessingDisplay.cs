/*
 * Shows the character's current mode by recoloring an image and toggling the mess or clean icon
 * whenever CharacterInteraction reports a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsMessingDisplay : MonoBehaviour
{
    [SerializeField] private CharacterInteraction characterInteraction;
    [SerializeField] private Image image;
    [SerializeField] private Color messColor;
    [SerializeField] private Color cleanColor;
    [SerializeField] private GameObject messIcon;
    [SerializeField] private GameObject cleanIcon;
    
    private void Awake()
    {
        characterInteraction.OnMessTypeChange.AddListener(OnInteractChanged);
        // Starts in the mess look to match CharacterInteraction's initial messing mode, since no
        // event arrives until the first Tab press.
        image.color = messColor;
        messIcon.SetActive(true);
        cleanIcon.SetActive(false);
    }

    private void OnInteractChanged(bool isMessing)
    {
        image.color = isMessing ? messColor : cleanColor;
        messIcon.SetActive(isMessing);
        cleanIcon.SetActive(!isMessing);
    }
}
