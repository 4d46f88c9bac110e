/*
 * Rotates the door open and shut with a bouncing one-second tween when GameManager raises its door
 * events, which it subscribes to in Start.
 */
using DG.Tweening;
using UnityEngine;
using Voxelity;

public class DoorController : MonoBehaviour
{
    private Vector3 startRotation;
    
    private void Start()
    {
        // Stores the starting angles so CloseDoor can return to them; the open pose is a fixed
        // rotation.
        startRotation = transform.eulerAngles;
        var gm = Singleton<GameManager>.Instance;
        gm.OpenDoorEvent += OpenDoor;
        gm.CloseDoorEvent += CloseDoor;
    }
    
    private void OpenDoor()
    {
        transform.DORotate(new Vector3(-90,0,90),1f).SetEase(Ease.OutBounce);
    }
    
    private void CloseDoor()
    {
        transform.DORotate(startRotation,1f).SetEase(Ease.OutBounce);
    }
}
