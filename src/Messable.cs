/*
 * An Interactable that keeps a messed or clean state, registers itself with GameManager in Awake,
 * and passes each interaction to every IMessable component on the same object.
 */
using UnityEngine;
using UnityEngine.Events;
using Voxelity;

public class Messable : Interactable
{
    public bool IsMessed { get; private set; }
    
    public UnityEvent OnMessedUp;
    public UnityEvent OnCleanedUp;

    private void Awake()
    {
        OnMess.AddListener(OnInteracted);
        
        // Registering adds GameManager's tidiness recount to OnMess after OnInteracted, so the
        // recount sees the updated IsMessed.
        Singleton<GameManager>.Instance.AssignMessable(this);

        foreach (var childMessable in GetComponents<IMessable>())
        {
            OnMessedUp.AddListener(childMessable.OnMessed);
            OnCleanedUp.AddListener(childMessable.OnCleaned);
        }
    }

    private void OnInteracted(bool messedUp)
    {
        if (messedUp)
        {
            OnMessedUp?.Invoke();
        }
        else
        {
            OnCleanedUp?.Invoke();
        }
        
        IsMessed = messedUp;
    }
}
