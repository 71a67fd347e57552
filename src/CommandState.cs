using UnityEngine;

/// <summary>
/// The hit reaction of a character. A skill may interrupt it.
/// </summary>
public class CommandState : CommandBase
{
    public CommandState(Character me)
        : base(me)
    {
    }

    public override bool EnableBreak()
    {
        return true;
    }
}
