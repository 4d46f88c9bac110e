/*
 * Defines the mess and clean contract that Messable forwards to, plus two implementations.
 * CloseObject swaps between a messed and a cleaned GameObject. ForceAndActivate records its
 * rigidbodies' starting poses in Awake, releases them to physics with a random spin when messed,
 * and returns them, kinematic, to those poses when cleaned.
 */
using UnityEngine;

public interface IMessable
{
    public void OnCleaned();
    public void OnMessed();
}

public class CloseObject : MonoBehaviour, IMessable
{
    public GameObject messedObject;
    public GameObject cleanedObject;
    
    public void OnCleaned()
    {
        messedObject.SetActive(false);
        cleanedObject.SetActive(true);
    }
    
    public void OnMessed()
    {
        messedObject.SetActive(true);
        cleanedObject.SetActive(false);
    }
}

public class ForceAndActivate : MonoBehaviour, IMessable
{
    [SerializeField] private Rigidbody[] objectsToActivate;
    [SerializeField] private float force = 10f;

    /// <summary>
    /// Indexed in parallel with objectsToActivate; entries for null rigidbodies stay at their
    /// default values and are never read.
    /// </summary>
    private Vector3[] initialPositions;
    private Quaternion[] initialRotations;

    private void Awake()
    {
        initialPositions = new Vector3[objectsToActivate.Length];
        initialRotations = new Quaternion[objectsToActivate.Length];

        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            // Null slots are skipped here and in both callbacks, so gaps in the serialized array
            // are tolerated.
            if (objectsToActivate[i] != null)
            {
                initialPositions[i] = objectsToActivate[i].transform.position;
                initialRotations[i] = objectsToActivate[i].transform.rotation;
            }
        }
    }
    public void OnMessed()
    {
        foreach (var obj in objectsToActivate)
        {
            if(obj == null)
                continue;
            obj.isKinematic = false;
            // insideUnitSphere has a length of at most 1, so the impulse torque is at most force,
            // around a random axis.
            obj.AddTorque(Random.insideUnitSphere * force, ForceMode.Impulse);
        }
    }

    public void OnCleaned()
    {
        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            if (objectsToActivate[i] != null)
            {
                // Made kinematic again so the object stays at the restored pose instead of
                // falling.
                objectsToActivate[i].isKinematic = true;
                objectsToActivate[i].transform.position = initialPositions[i];
                objectsToActivate[i].transform.rotation = initialRotations[i];
            }
        }
    }
}
