/*
 * Counts the in-game score up by one per tick and dispatches each new score. Each tick waits a
 * duration that shrinks as the game level rises. Ticking starts 0.5 s after Start, stops on a
 * player fail and resumes on continue. A gap event is raised every 100 points below 1000 and every
 * 500 points from then on.
 */
using System.Collections;
using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;

public class GameScoreController : MonoBehaviour
{
    public enum Event
    {
        NEW_SCORE
    }

    [SerializeField]
    private IntVariable scoreInGame;

    [SerializeField]
    private GameEvent newScoreGap;

    private bool running;

    public float durationIncrementMeter;

    public static string Identifier { get { return "Score"; } }

    private List<float> speedValues;

    void Start()
    {
        running = true;
        scoreInGame.Value = 0;
        durationIncrementMeter = 0.15f;
        ComputeSpeedValues();
        this.BindUntilDisable<int>(PlayerController.Identifier + PlayerController.Event.FAIL, _ =>
        {
            Stop();
        });
        this.BindUntilDisable<int>(ContinueController.Identifier + ContinueController.Event.CONTINUE, _ =>
        {
            Resume();
        });
        this.BindUntilDisable<int>(GameController.Identifier + GameController.Event.CHANGE_LEVEL, level =>
        {
            UpdateDurationIncrementMeter(level);
        });
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(Begin, 0.5f);
    }

    private void ComputeSpeedValues()
    {
        speedValues = new List<float>();
        for (int i = 1; i <= 40; i++)
        {
            // Linear from 0.1 s at level 1 down to 0.0181 s at level 40, since 0.1021 - 0.0021 *
            // 40 = 0.0181.
            speedValues.Add(-0.0021f * i + 0.1021f);
        }
    }
    
    private void UpdateDurationIncrementMeter(int level)
    {
        if (level == 0)
        {
            durationIncrementMeter = 0.1f;
        }
        else if (level > 40)
        {
            // Levels above 40, reached during a star ultimate, keep the level-40 duration.
            durationIncrementMeter = 0.0181f;
        }
        else {
            // The index is level - 1 because the list starts at level 1.
            durationIncrementMeter = speedValues[level - 1];
        }
    }

    private void Run()
    {
        if(!running)
        {
            return;
        }
        StartCoroutine(RunCoroutine());
    }

    private IEnumerator RunCoroutine()
    {
        // The wait is read when each tick starts, so a level change takes effect on the next tick.
        yield return new WaitForSeconds(durationIncrementMeter);
        scoreInGame.Value ++;
        DispatchScore();
        HandleGaps();
        // Chains the next tick. Stop ends a waiting tick, so Resume starts the only chain.
        Begin();
    }

    private void Begin()
    {
        if (!running)
        {
            return;
        }
        StartCoroutine(RunCoroutine());
    }

    private void Stop()
    {
        running = false;
        // This also stops the tick that is waiting, so no score is added after a fail.
        StopAllCoroutines();
    }

    private void Resume()
    {
        running = true;
        Begin();
    }

    private void DispatchScore()
    {
        Unibus.Dispatch(Identifier + GameScoreController.Event.NEW_SCORE, scoreInGame.Value);
    }

    private void HandleGaps()
    {
        // For example, 900 raises the event (gap 100), 1100 does not, and 1000 and 1500 do (gap
        // 500).
        int scoreGap = scoreInGame.Value < 1000 ? 100 : 500;
        if (scoreInGame.Value > 0 && scoreInGame.Value % scoreGap == 0)
        {
            newScoreGap.Raise();
        }
    }
}
