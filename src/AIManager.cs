using UnityEngine;

/// <summary>
/// Runs a character's commands one at a time.
/// </summary>
public class AIManager
{
    CommandBase currentCmd;

    /// <summary>
    /// Makes cmd the current command. A running command that does not allow a break is kept and
    /// cmd is dropped; otherwise the old one is released first.
    /// </summary>
    public bool AddNewCmd(CommandBase cmd)
    {
        if (cmd == null)
            return false;

        if (currentCmd != null)
        {
            if (!currentCmd.Finish && !currentCmd.EnableBreak())
                return false;

            CommandBase oldCmd = currentCmd;
            currentCmd = null;
            oldCmd.Release();
        }

        currentCmd = cmd;
        cmd.Init();
        return true;
    }

    public void Tick()
    {
        CommandBase cmd = currentCmd;
        if (cmd == null)
            return;

        if (!cmd.Finish)
        {
            cmd.Tick();
        }

        // A command that was replaced during its own Tick has been released already.
        if (cmd.Finish && currentCmd == cmd)
        {
            currentCmd = null;
            cmd.Release();
        }
    }

    /// <summary>
    /// Drops the current command whether or not it allows a break (death, leaving the level).
    /// </summary>
    public void Clear()
    {
        CommandBase cmd = currentCmd;
        currentCmd = null;
        if (cmd != null)
        {
            cmd.Release();
        }
    }

    public bool IsFree()
    {
        return currentCmd == null;
    }

    public CommandBase GetCurrentCmd()
    {
        return currentCmd;
    }
}
