using DG.Tweening;
using UnityEngine;
using Voxelity;

/// <summary>
/// A parent who walks in through the door when the countdown ends, judges the room, and walks back
/// out. Mom wants the room tidy, Dad wants it messy.
/// </summary>
public class Boss : MonoBehaviour
{
    [SerializeField] private bool isMom;
    [SerializeField] private Vector3 roomPosition;
    [SerializeField] private float walkDuration = 1f;
    [SerializeField] private float tidinessThreshold = 0.5f;

    private Vector3 startPosition;

    public void Move()
    {
        var gm = Singleton<GameManager>.Instance;
        gm.OpenDoorEvent?.Invoke();
        startPosition = transform.position;
        transform.DOMove(roomPosition, walkDuration).OnComplete(() =>
        {
            bool isAngry = isMom ? gm.Tidiness < tidinessThreshold : gm.Tidiness > tidinessThreshold;
            gm.OnBossMoveEnd(isMom, isAngry);
        });
    }

    public void MoveBack()
    {
        transform.DOMove(startPosition, walkDuration).OnComplete(() =>
        {
            var gm = Singleton<GameManager>.Instance;
            gm.CloseDoorEvent?.Invoke();
            gm.BossTurnEnd();
        });
    }
}
