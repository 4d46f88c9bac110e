/*
 * Shows an outline while the character is inside this Interactable's trigger zone and hides it
 * otherwise, driven by the Interactable's enter and exit actions.
 */
using EPOOutline;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Interactable), typeof(Outlinable))]
public class ZoneHighlight : MonoBehaviour
{
    [SerializeField] private Outlinable component;
    
    private void Reset()
    {
        // Reset runs when the component is added or reset in the editor; it fills the Outlinable
        // reference and leaves the outline disabled.
        component = GetComponent<Outlinable>();
        component.enabled = false;
    }
    
    private void Awake()
    {
        // Disabled again at runtime so every object starts unhighlighted.
        component.enabled = false;
        var interactable = GetComponent<Interactable>();
        interactable.OnEnterZone += OnZoneEnter;
        interactable.OnExitZone += OnZoneExit;
    }

    public void OnZoneEnter()
    {
        component.enabled = true;
    }

    public void OnZoneExit()
    {
        component.enabled = false;
    }
}
