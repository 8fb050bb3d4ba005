// A scenario (a story scene) as its asset holds it.
using System;
using UnityEngine;

/// <summary>
/// Runs its stages strictly one after another. The scenario holds the stage index and the play
/// state, and each stage gets the scenario as its Owner before it plays.
/// </summary>
public class Scenario : UnityEngine.Object
{
    public enum State
    {
        STOPPED,
        PLAYING,
        PAUSED,
    }

    public ScenarioStage[] stages = new ScenarioStage[0];
    public bool CanSkip = true;
    public bool IgnoreOpen;
    public bool IgnoreClose;
    public float StageTimeOut = 0.5f;

    public Action<State, State> onStateChanged;

    int stageIndex;

    public State NowState { get; private set; }

    ScenarioStage current
    {
        // Becomes null once stageIndex passes the last stage; PlayStage uses that to end the
        // scenario.
        get { return stageIndex < stages.Length ? stages[stageIndex] : null; }
    }

    void SetState(State state)
    {
        State pre = NowState;
        NowState = state;
        // Listeners hear only real transitions; setting the same state again is silent.
        if (pre != state && onStateChanged != null)
        {
            onStateChanged(pre, state);
        }
    }

    public void Play()
    {
        stageIndex = 0;
        SetState(State.PLAYING);
        PlayStage();
    }

    void PlayStage()
    {
        // With no stages, Play reports STOPPED to PLAYING and then, at once, PLAYING to STOPPED.
        if (current == null)
        {
            Stop();
            return;
        }
        // Owner is set before Play so the stage can check the scenario's state, as
        // ScenarioAnimation's load callback does.
        current.Owner = this;
        current.Play();
    }

    public void GoNextStage()
    {
        if (NowState == State.STOPPED)
        {
            return;
        }
        if (current != null)
        {
            current.Stop();
        }
        // Stepping past the last stage reaches PlayStage with no current stage, which stops the
        // scenario.
        stageIndex++;
        PlayStage();
    }

    public void Stop()
    {
        if (NowState == State.STOPPED)
        {
            return;
        }
        if (current != null)
        {
            current.Stop();
        }
        SetState(State.STOPPED);
    }

    public void Pause()
    {
        if (NowState == State.PLAYING && current != null)
        {
            current.Pause();
            SetState(State.PAUSED);
        }
    }

    public void Resume()
    {
        if (NowState == State.PAUSED && current != null)
        {
            current.Resume();
            SetState(State.PLAYING);
        }
    }

    public void Update()
    {
        if (NowState == State.PLAYING && current != null)
        {
            current.Update();
        }
    }

    public void OnGUI()
    {
        // Unlike Update, drawing goes on while paused, so a paused stage stays on screen without
        // advancing.
        if (NowState != State.STOPPED && current != null)
        {
            current.OnGUI();
        }
    }
}
