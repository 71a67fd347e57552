using UnityEngine;

/// <summary>
/// Something the player owns in the bag. Equipment is the only kind the game makes.
/// A locked item can't be used until its lock runs out (UnlockTicks, a UTC time) or is bought off.
/// </summary>
public class Item
{
    public string Guid;
    public string Name;
    public int Gold;                 // sell price
    public bool IsLocked;
    public long UnlockTicks;         // UTC ticks when the lock ends by itself; 0 = only by paying

    public virtual string ColorName()
    {
        return Name;
    }

    /// <summary>
    /// Time left on the lock as "hh:mm:ss". A lock that has run out is lifted here.
    /// </summary>
    public string GetLockLeftTime()
    {
        if (!IsLocked || UnlockTicks <= 0)
        {
            return string.Empty;
        }
        System.TimeSpan left = new System.TimeSpan(UnlockTicks - System.DateTime.UtcNow.Ticks);
        if (left.Ticks <= 0)
        {
            IsLocked = false;
            left = System.TimeSpan.Zero;
        }
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
