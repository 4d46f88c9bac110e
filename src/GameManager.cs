/*
 * Runs the round loop. A countdown timer sends the current boss, mom or dad, moving; the boss
 * reports back through OnBossMoveEnd; and BossTurnEnd swaps bosses and restarts the timer until
 * the cycle count runs out. The class also keeps the registered Messable objects, recomputes
 * Tidiness whenever one changes, and tracks player health. UI scripts subscribe to its UnityAction
 * hooks.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Voxelity;
using Voxelity.Timers;
using Random = UnityEngine.Random;

public class GameManager : Singleton<GameManager>
{
    private List<Messable> messables = new List<Messable>();
    
    public float Tidiness = 1.0f;

    // Tidiness 0 to 1
    public UnityAction<float> OnTidinessChange;
    // Health 0 to 3
    public UnityAction<int> OnHealthChange;
    
    public UnityAction<bool> OnCreateMess;
    
    [SerializeField] private Boss momBoss;
    [SerializeField] private Boss dadBoss;
    private bool isMomTurn = true;
    
    /// <summary>
    /// Seconds per countdown; Awake resets this to 10 before building the timer.
    /// </summary>
    private float gameDuration = 10f;
    
    private Timer timer;
    
    public TextMeshProUGUI timerText;
    
    private int playerHealth = 3;

    public UnityAction OpenDoorEvent;
    public UnityAction CloseDoorEvent;
    
    /// <summary>
    /// Number of boss turns left; reaching zero in BossTurnEnd loads the next level.
    /// </summary>
    private int cycleCount = 3;
    
    public UnityAction<bool> BossChangeIsMom;

    private void Awake()
    {
        Tidiness = 1.0f;
        gameDuration = 10f;
        // Auto-kill is off so BossTurnEnd can restart the same timer. Each update shows the
        // remaining whole seconds: 3.4 s elapsed shows 6.6 rounded to 7.
        timer = new Timer(gameDuration, true)
            .SetAutoKill(false)
            .OnComplete(StartBoss)
            .OnUpdate((x) =>
            {
                float displayTime = gameDuration - x;
                timerText.text = displayTime.ToString("0");
            });
        
        // Raising OnCreateMess with true messes every registered object, and raising it with false
        // cleans them all.
        OnCreateMess += x =>
        {
            foreach (var messable in messables)
            {
                messable.Interact(x);
            }
        };
    }

    private void StartBoss()
    {
        if(isMomTurn)
            momBoss.Move();
        else
            dadBoss.Move();
    }
    
    private void GoBackToNormal()
    {
        if(isMomTurn)
            momBoss.MoveBack();
        else
            dadBoss.MoveBack();
    }

    public void AssignMessable(Messable messable)
    {
        if (!messables.Contains(messable))
        {
            messables.Add(messable);
            // Any interaction with the object, whether messing or cleaning, triggers a full
            // recount.
            messable.OnMess.AddListener(x => { CalculateTidiness(); });
        }
    }

    public void OnBossMoveEnd(bool isMom, bool isAngry)
    {
        Debug.Log($"Boss move end is mom {isMom} is angry {isAngry}");
        // An angry boss costs one health point; the screen then fades in, and it fades out after a
        // 2 s delay before the boss heads back.
        if (isAngry)
        {
            playerHealth -= 1;
        
            OnHealthChange?.Invoke(playerHealth);

            FadingDisplay.Instance.FadeIn(() =>
            {
                float duration = 2f;
                // Because isAngry is true on this path, mom's visit passes false and cleans every
                // messable, while dad's passes true and messes them all.
                if (isMom)
                {
                    OnCreateMess?.Invoke(!isAngry);
                    FadingDisplay.Instance.FadeOut(() =>
                    {
                        GoBackToNormal();
                    }, duration);
                }
                else
                {
                    OnCreateMess?.Invoke(isAngry);
                    FadingDisplay.Instance.FadeOut(() =>
                    {
                        GoBackToNormal();
                    }, duration);
                }
            });
        
            // This runs right after the fade starts rather than after it finishes, so the Lose
            // scene is requested without waiting for the fade.
            if (playerHealth <= 0)
            {
                Debug.Log("Game Over");
                SceneManager.LoadScene("Lose");
            }
        }
        else
        {
            GoBackToNormal();
        }
    }

    public void BossTurnEnd()
    {
        // The boss flips before the cycle check, so listeners update even on the final turn.
        isMomTurn = !isMomTurn;
        BossChangeIsMom?.Invoke(isMomTurn);
        
        cycleCount--;
        if (cycleCount <= 0)
        {
            Debug.Log("Game Win");
            LevelManager.Instance.LoadNextLevel();
        }
        else
        {
            timer.Restart();
        }
    }

    private void CalculateTidiness()
    {
        int countMessed = 0;
        foreach (var messable in messables)
        {
            if (messable.IsMessed)
            {
                countMessed++;
            }
        }
        // Fraction of objects not messed: 1 of 4 messed gives 0.75. This is reached only from a
        // registered object's listener, so the list is never empty here.
        Tidiness = 1 - (float)countMessed / messables.Count;
        OnTidinessChange?.Invoke(Tidiness);
    }
}
