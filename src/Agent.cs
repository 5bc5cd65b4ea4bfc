/*
 * Declares immutable records for a remote-support exchange: credentials, JPEG frame uploads,
 * remote input events, capture settings, and the agent state, viewer state and report records that
 * carry them.
 */
namespace RemoteSupport;

public sealed record Credentials(string Code, string Token, string? Instance = null, string? AuditId = null);
public sealed record FrameUpload(string Jpeg);
public sealed record RemoteInput(string Kind, double X = 0, double Y = 0, int Button = 0, string Key = "", bool Shift = false, bool Ctrl = false, bool Alt = false, int Delta = 0, int DeltaX = 0, long Revision = 0);
public sealed record CaptureOptions(int MaxWidth = 1920, int Quality = 70, string? MonitorId = null, long Revision = 0)
{
    /// <summary>
    /// MaxWidth must be exactly 0, 1280, 1920 or 2560, and Quality must fall in 40..85 inclusive.
    /// The defaults (1920, 70) pass, while a width of 1600 or a quality of 90 fails.
    /// </summary>
    public bool IsValid() => MaxWidth is 0 or 1280 or 1920 or 2560 && Quality is >= 40 and <= 85;
}
public sealed record AgentState(string Status, RemoteInput[] Inputs, CaptureOptions? Capture = null, ClipboardCommand[]? Commands = null);
public sealed record ViewerState(string Status, string? Jpeg);
public sealed record AgentReport(int Applied, int Failed, int ErrorCode);
