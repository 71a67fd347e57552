using UnityEngine;

/// <summary>
/// The hit reaction of a character: it stops and plays its hit animation for a moment. A skill
/// may interrupt it.
/// </summary>
public class CommandState : CommandBase
{
    const float HitReactTime = 0.3f;

    public CommandState(Character me)
        : base(me)
    {
    }

    public override void Init()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
        Me.StopMove();
        Me.PlayAnimation("Behit");
    }

    public override void Tick()
    {
        costTime = TimeSystem.Instance.GetTimeNow() - startTime;
        if (costTime >= HitReactTime)
        {
            Finish = true;
        }
    }

    public override bool EnableBreak()
    {
        return true;
    }
}
