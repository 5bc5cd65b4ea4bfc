/*
 * Checks a reported monitor layout and tracks when a session last saw user activity, treating it
 * as idle after a fixed one-hour limit. The monitor checks and the activity tracking share no
 * state.
 */
namespace RemoteSupport;

public sealed record MonitorInfo(string Id, int Left, int Top, int Width, int Height, bool Primary);
public sealed record MonitorChoice(string Id);

public static class MonitorRules
{
    public static bool Valid(MonitorInfo[] monitors)
    {
        // A null array, or one with fewer than 1 or more than 32 entries, fails; each monitor then
        // needs a unique ordinal Id and bounded geometry, and exactly one must be Primary.
        if (monitors is not { Length: >= 1 and <= 32 }) return false;
        return monitors.All(m => m is not null && !string.IsNullOrWhiteSpace(m.Id) && m.Id.Length <= 128 &&
            !m.Id.Any(char.IsControl) && m.Width is > 0 and <= 32768 && m.Height is > 0 and <= 32768 &&
            m.Left is >= -65536 and <= 65536 && m.Top is >= -65536 and <= 65536) &&
            monitors.Select(m => m.Id).Distinct(StringComparer.Ordinal).Count() == monitors.Length &&
            monitors.Count(m => m.Primary) == 1;
    }
}

public sealed class SessionActivity
{
    public static readonly TimeSpan IdleLimit = TimeSpan.FromHours(1);
    private readonly TimeProvider clock;
    /// <summary>
    /// Holds a raw TimeProvider timestamp rather than a DateTime, so it is only compared through
    /// the same clock's GetElapsedTime.
    /// </summary>
    private long lastActivity;

    public SessionActivity(TimeProvider? clock = null)
    {
        this.clock = clock ?? TimeProvider.System;
        lastActivity = this.clock.GetTimestamp();
    }

    public bool IsIdle => clock.GetElapsedTime(lastActivity) >= IdleLimit;
    public void RecordActivity() => lastActivity = clock.GetTimestamp();
    public void RecordInput(RemoteInput input)
    {
        // Only these input kinds reset the idle timer, and any other Kind leaves it unchanged.
        if (input.Kind is "click" or "down" or "up" or "move" or "wheel" or "key") RecordActivity();
    }
}
