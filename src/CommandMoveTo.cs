/*
 * Command that walks a character to a fixed point by re-pathing on each processed tick. It
 * finishes when the character is within 0.1 units of the point, or when a timeout equal to the
 * straight-line travel time runs out. Release stops the movement.
 */
using UnityEngine;

public class CommandMoveTo : CommandBase
{
    Vector3 targetPosition;
    float MoveTimeOut = 2f;
    public CommandMoveTo(Character me, Vector3 targetPos)
        : base(me)
    {
        targetPosition = targetPos;
        float dist = (targetPos - me.transform.position).magnitude;
        // Timeout is distance over move speed, so the 2f default is replaced; e.g. 10 units at
        // speed 5 gives 2 seconds.
        MoveTimeOut = dist / me.GetMoveSpeed();
    }

    public override bool EnableBreak()
    {
        return true;
    }

    public override void Init()
    {
        Me.RePath(targetPosition, 0f);
        startTime = TimeSystem.Instance.GetTimeNow();
    }

	public override void Tick()
	{
        // A skipped tick neither re-paths nor checks the timeout.
        if (Utility.SkipTick())
        {
            return;
        }

        float magnitude = (targetPosition - Me.transform.position).magnitude;
        if (magnitude < 0.1f)
        {
            Finish = true;
        }
        else
        {
            Me.RePath(targetPosition, 0f);
        }

        // 判断时间是否超时
        costTime = TimeSystem.Instance.GetTimeNow() - startTime;
        if (costTime >= MoveTimeOut)
        {
            Finish = true;
        }
	}

    public override void Release()
    {
        Me.StopMove();
    }
}
