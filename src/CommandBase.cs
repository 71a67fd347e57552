using UnityEngine;

/// <summary>
/// One action of a character, run by its AIManager: Init when it becomes current, Tick each frame
/// until Finish, then Release (also when a newer command replaces it).
/// </summary>
public class CommandBase
{
    public Character Me;
    public bool Finish = false;
    public float startTime;
    public float costTime;

    public CommandBase(Character me)
    {
        Me = me;
    }

    public virtual void Init()
    {
    }

    public virtual void Tick()
    {
    }

    public virtual void Release()
    {
    }

    /// <summary>
    /// Whether a new command may replace this one before it finishes.
    /// </summary>
    public virtual bool EnableBreak()
    {
        return false;
    }
}
