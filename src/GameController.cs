/*
 * Drives the game's difficulty level. A basic timer raises it by one every beatTime seconds up to
 * 40, and each change is written to a shared IntVariable and dispatched as "GameCHANGE_LEVEL".
 * Sphere and star ultimates stop the basic timer, save the level in levelBefore and ramp it
 * through ChangeUntil. When they end, the saved level comes back plus a bonus earned from the
 * ultimate's duration. A player fail drops the level to 0 and keeps the level to return to, and a
 * continue ramps back to it and restarts the basic timer.
 */
using UnibusEvent;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private IntVariable levelVariable;

    private int level;
    private int levelBefore;

    private Timer currentTimer;

    private bool gameOver;

    private delegate void EndChangeDelegate();

    /// <summary>
    /// Seconds between basic increments, and also the unit for the bonus levels earned during an
    /// ultimate.
    /// </summary>
    private float beatTime = 3f;

    //Event
    private EndChangeDelegate DoAnywayEvenIfTimerDestroyed;

    public static string Identifier { get { return "Game"; } }

    public enum Event
    {
        CHANGE_LEVEL
    }

    /// <summary>
    /// Every write also goes to the shared levelVariable; dispatching is a separate step.
    /// </summary>
    private int Level {
        get { return level; }
        set
        {
            level = value;
            levelVariable.Value = value;
        }
    }

    void Start()
    {
        Level = 0;
        // A value of -1 means no level is saved.
        levelBefore = -1;
        gameOver = false;
        ultimateTime = 0;
        DoAnywayEvenIfTimerDestroyed = null;
        CreateBasicTimer();
        HandleUltimates();
        HandleEndContinue();
    }
    private void HandleUltimates()
    {
        this.BindUntilDisable<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape =>
        {
            switch (shape)
            {
                case Shape.SPHERE:
                    StopCurrentTimer();
                    levelBefore = Level;
                    // Ramps down one level at a time to 1, with one step every 0.3 / 1 = 0.3 s.
                    ChangeUntil(1, 0.3f, true);
                    BeginCountUltimateTime();
                    break;
                case Shape.STAR:
                    StopCurrentTimer();
                    levelBefore = Level;
                    // Ramps up to 60, above the basic cap of 40, with one step every 0.1 / 60 ≈
                    // 0.0017 s.
                    ChangeUntil(60, 0.1f, false);
                    BeginCountUltimateTime();
                    break;
            }
        });
        this.BindUntilDisable<ShapeEndUltimateEvent>(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, shapeEndUltimateEvent =>
        {
            StopCountUltimateTime();
            var shape = shapeEndUltimateEvent.Shape;
            switch (shape)
            {
                case Shape.SPHERE:
                    StopCurrentTimer();
                    // Grants one bonus level per 2 * beatTime seconds: a 13 s sphere ultimate adds
                    // (int)(13 / 6) = 2, and the total is then capped at 40.
                    levelBefore = levelBefore + (int)(ultimateTime / (2 * beatTime));
                    levelBefore = levelBefore > 40 ? 40 : levelBefore;
                    // After a fail, the saved level is kept for ContinueGame instead of being
                    // ramped to now.
                    if (gameOver)
                    {
                        return;
                    }
                    ChangeUntil(levelBefore, 0.8f, false,
                    () =>
                    {
                        StopCurrentTimer();
                        CreateBasicTimer();
                    },
                    () => SetLevelBeforeToNegative());
                    break;
                case Shape.STAR:
                    StopCurrentTimer();
                    // A 7 s star ultimate adds (int)(7 / 3) * 2 = 4 levels.
                    levelBefore = levelBefore + (int)(ultimateTime / beatTime) * 2;
                    levelBefore = levelBefore > 40 ? 40 : levelBefore;
                    if (gameOver)
                    {
                        return;
                    }
                    // Jumps straight back to the saved level rather than ramping to it.
                    Level = levelBefore;
                    DispatchLevel();
                    levelBefore = -1;
                    CreateBasicTimer();
                    break;
            }
        });
    }

    private float ultimateTime;
    private bool countUltimateTime;
    
    private void BeginCountUltimateTime()
    {
        ultimateTime = 0;
        countUltimateTime = true;
    }

    private void StopCountUltimateTime()
    {
        countUltimateTime = false;
    }

    private void CountUltimateTime()
    {
        if (countUltimateTime)
        {
            ultimateTime += Time.deltaTime;
        }
    }

    private void SetLevelBeforeToNegative()
    {
        levelBefore = -1;
        DoAnywayEvenIfTimerDestroyed = null;
    }

    private void HandleEndContinue()
    {
        this.BindUntilDisable<int>(PlayerController.Identifier + PlayerController.Event.FAIL, _ =>
        {
            EndGame();
        });
        this.BindUntilDisable<int>(ContinueController.Identifier + ContinueController.Event.CONTINUE, _ =>
        {
            ContinueGame();
        });
    }

    private void EndGame()
    {
        gameOver = true;
        // This runs first. When a ramp was cut short it resets levelBefore to -1, so the level
        // reached so far is the one saved below.
        if (DoAnywayEvenIfTimerDestroyed != null)
        {
            DoAnywayEvenIfTimerDestroyed();
        }
        // During an ultimate, levelBefore already holds the pre-ultimate level and is kept.
        if (levelBefore == -1)
        {
            levelBefore = Level;
        }
        Level = 0;
        DispatchLevel();
        StopCurrentTimer();
    }

    private void ContinueGame()
    {
        // Waits 0.5 s, then ramps from level 1 back to the saved level, at least 1, over about 2 s.
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() =>
        {
            Level = 1;
            DispatchLevel();
            gameOver = false;
            ChangeUntil(levelBefore < 1 ? 1 : levelBefore, 2f, false, () => 
                {
                    StopCurrentTimer();
                    CreateBasicTimer();
                },
                () => SetLevelBeforeToNegative());
        }, 0.5f);
    }

    private void DispatchLevel()
    {
        Unibus.Dispatch(Identifier + GameController.Event.CHANGE_LEVEL, Level);
    }

    private void StopCurrentTimer()
    {
        // Clearing the reference makes a second call do nothing.
        if (currentTimer != null)
        {
            currentTimer.StopWithoutInvoking();
            currentTimer = null;
        }
    }

    private void CreateBasicTimer()
    {
        currentTimer = gameObject.AddComponent<Timer>();
        currentTimer.Init(IncrementBasic, beatTime);
    }

    private void IncrementBasic()
    {
        // At 40 no new timer is created, so basic increments stop until another timer is started.
        if (Level >= 40)
        {
            return;
        }
        Level++;
        DispatchLevel();
        CreateBasicTimer();
    }

    private void ChangeUntil(int levelToReach, float length, bool slow, EndChangeDelegate EndChangeMethod = null,
        EndChangeDelegate DoAnywayEvenIfTimerDestroyed = null)
    {
        
        // Overwrites any earlier cleanup; a call made without one clears the field to null.
        this.DoAnywayEvenIfTimerDestroyed = DoAnywayEvenIfTimerDestroyed;
        // Base case of the recursion: runs the end action, then the cleanup, and schedules nothing
        // more.
        if (Level == levelToReach)
        {
            if (EndChangeMethod != null)
            {
                EndChangeMethod();
            }
            if (DoAnywayEvenIfTimerDestroyed != null)
            {
                DoAnywayEvenIfTimerDestroyed();
            }
            return;
        }
        Level = slow ? Level - 1 : Level + 1;
        DispatchLevel();
        currentTimer = gameObject.AddComponent<Timer>();
        // Each step schedules the next one, with the same arguments, after length / levelToReach
        // seconds. The step time therefore depends on the target, not on the distance left:
        // ramping to 20 over 2 s waits 0.1 s per step.
        currentTimer.Init(() => ChangeUntil(levelToReach, length, slow, EndChangeMethod, DoAnywayEvenIfTimerDestroyed), length / levelToReach);
    }

    private void Update()
    {
        // Time accumulates per frame only between the begin and the end of an ultimate.
        CountUltimateTime();
    }
}
