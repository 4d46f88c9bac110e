/*
 * Base class for objects the character can reach. InZone and OutZone relay trigger entry and exit
 * to listeners, and Interact raises OnMess with the mode; subclasses may override it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public UnityAction OnEnterZone;
    public UnityAction OnExitZone;
    public UnityEvent<bool> OnMess;
    
    public void InZone()
    {
        OnEnterZone?.Invoke();
    }
    
    public void OutZone()
    {
        OnExitZone?.Invoke();
    }
    
    public virtual void Interact(bool isMessing)
    {
        OnMess?.Invoke(isMessing);
    }
}
