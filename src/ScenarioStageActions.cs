// What the stages of a scenario do.
using UnityEngine;

public class ScenarioNarratage : ScenarioStageAction
{
    ScenarioStage stage;
    string[] lines;
    float elapsed;

    public ScenarioNarratage(ScenarioStage stage)
    {
        this.stage = stage;
        // Null content becomes one empty line, so the stage counts as finished from its first
        // frame.
        lines = (stage.TalkContent ?? string.Empty).Split('\n');
    }

    public override void Update(float delta)
    {
        elapsed += delta;
    }

    int shown
    {
        // Adds one line per whole second, starting from one. For 3 lines and 1.5 s elapsed this
        // gives min(3, 1 + 1) = 2 lines.
        get { return Mathf.Min(lines.Length, 1 + (int)elapsed); }
    }

    public override void OnGUI()
    {
        int first = Mathf.Max(0, shown - Mathf.Max(1, stage.LineCount));
        string text = string.Join("\n", lines, first, shown - first);
        GUI.Label(new Rect(0, Screen.height - ScenarioPlayer.sizeButtomBorder.y, Screen.width, ScenarioPlayer.sizeButtomBorder.y), text);
    }

    public override bool IsFinished()
    {
        return shown >= lines.Length;
    }
}

public class ScenarioDialog : ScenarioStageAction
{
    ScenarioStage stage;
    string content;
    float elapsed;

    public ScenarioDialog(ScenarioStage stage)
    {
        this.stage = stage;
        content = stage.TalkContent ?? string.Empty;
    }

    public override void Update(float delta)
    {
        elapsed += delta;
    }

    int shown
    {
        // Typewriter count: 2.5 s at 4 characters per second shows 10 characters, never more than
        // the content holds. A rate below 1 counts as 1.
        get { return Mathf.Min(content.Length, (int)(elapsed * Mathf.Max(1, stage.CharPerSecond))); }
    }

    public override void OnGUI()
    {
        float top = Screen.height - ScenarioPlayer.sizeButtomBorder.y;
        // The speaker's name sits over the left half for a Left talker and over the right half
        // otherwise.
        float x = stage.TalkerPosition == ScenarioStage.AvatarPosition.Left ? 0f : Screen.width / 2f;
        GUI.Label(new Rect(x, top, Screen.width / 2f, 40f), stage.Name);
        GUI.Label(new Rect(0, top + 40f, Screen.width, ScenarioPlayer.sizeButtomBorder.y - 40f), content.Substring(0, shown));
    }

    public override bool IsFinished()
    {
        return shown >= content.Length;
    }
}

public class ScenarioAnimation : ScenarioStageAction
{
    ScenarioStage stage;
    float elapsed;
    bool loaded;
    GameObject model;

    public ScenarioAnimation(ScenarioStage stage)
    {
        this.stage = stage;
    }

    // the stage's avatar comes in and plays the take; on resume it goes on
    public override void Play()
    {
        // The template is looked up only on the first Play call and only for a nonzero
        // avatarEntry, so a later Play call loads nothing again.
        AvatarTemplate template = loaded || stage.avatarEntry == 0 ? null : TemplateDict<int, AvatarTemplate>.GetTemplate(stage.avatarEntry);
        loaded = true;
        if (template == null)
        {
            return;
        }
        AssetLoader.Load(template.avatarPath, delegate(Object asset)
        {
            // The load can finish after the scenario has stopped. In that case no model is made,
            // because Stop has already run and would leave it behind.
            if (asset == null || stage.Owner == null || stage.Owner.NowState == Scenario.State.STOPPED)
            {
                return;
            }
            model = Object.Instantiate(asset) as GameObject;
            Animator animator = model == null ? null : model.GetComponentInChildren<Animator>();
            if (animator != null && !string.IsNullOrEmpty(stage.TakeName))
            {
                animator.Play(stage.TakeName);
            }
        });
    }

    public override void Stop()
    {
        if (model != null)
        {
            Object.Destroy(model);
        }
    }

    public override void Update(float delta)
    {
        elapsed += delta;
    }

    public override bool IsFinished()
    {
        // Ends on time alone, whether or not the avatar has loaded.
        return elapsed >= stage.AnimationTime;
    }
}

public class ScenarioIdle : ScenarioStageAction
{
    ScenarioStage stage;
    float elapsed;

    public ScenarioIdle(ScenarioStage stage)
    {
        this.stage = stage;
    }

    public override void Update(float delta)
    {
        elapsed += delta;
    }

    public override bool IsFinished()
    {
        // Waits AnimationTime seconds and draws nothing.
        return elapsed >= stage.AnimationTime;
    }
}
