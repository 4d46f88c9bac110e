/*
 * Tracks the Interactable objects whose triggers the character is inside and acts on them from
 * keyboard input. Tab flips between messing and cleaning and reports the new mode through
 * OnMessTypeChange. Space calls Interact with the current mode on every tracked object, then plays
 * the punch animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CharacterInteraction : MonoBehaviour
{
    private List<Interactable> currentInteractables = new List<Interactable>();
    private CharacterAnimatorController animatorController;
    /// <summary>
    /// Starts in messing mode, and no change event fires until Tab is first pressed.
    /// </summary>
    private bool isMessing = true;
    
    public UnityEvent<bool> OnMessTypeChange;

    private void Awake()
    {
        animatorController = GetComponent<CharacterAnimatorController>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            isMessing = !isMessing;
            OnMessTypeChange?.Invoke(isMessing);
        }
        
        if (Input.GetKeyDown(KeyCode.Space))
        {
            foreach (var interactable in currentInteractables)
            {
                interactable.Interact(isMessing);
            }

            // The punch plays on every Space press, even when no object is in range.
            animatorController.PlayPunch();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent<Interactable>(out var interactable))
        {
            interactable.InZone();
            currentInteractables.Add(interactable);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.TryGetComponent<Interactable>(out var interactable))
        {
            // Skips objects that never went through OnTriggerEnter, so OutZone is raised only
            // after a matching InZone.
            if(!currentInteractables.Contains(interactable))
                return;
            
            interactable.OutZone();
            currentInteractables.Remove(interactable);
        }
    }
}
