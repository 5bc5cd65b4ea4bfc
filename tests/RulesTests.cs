/*
 * xUnit tests fix the validation rules for capture options, monitor layouts, clipboard text and
 * transfer file names. They also check the session idle timeout and how protocol JSON binds under
 * web defaults. A fake TimeProvider lets the idle test move time by hand.
 */
using System.Text.Json;

namespace RemoteSupport.Tests;

public class RulesTests
{
    /// <summary>
    /// Only widths 0, 1280, 1920 and 2560 pass, and quality must lie from 40 to 85 inclusive. The
    /// last two constructor arguments stay fixed, so only these two values vary.
    /// </summary>
    [Theory]
    [InlineData(1920, 70, true)]
    [InlineData(0, 40, true)]
    [InlineData(1280, 85, true)]
    [InlineData(2560, 60, true)]
    [InlineData(1600, 70, false)]
    [InlineData(1920, 39, false)]
    [InlineData(1920, 86, false)]
    public void CaptureOptionsAcceptOnlyListedWidthsAndQualityRange(int width, int quality, bool valid) =>
        Assert.Equal(valid, new CaptureOptions(width, quality, "any", -1).IsValid());

    static MonitorInfo M(string id, bool primary = false, int left = 0, int top = 0, int width = 1920, int height = 1080) =>
        new(id, left, top, width, height, primary);

    /// <summary>
    /// Only the first layout passes: ids that differ just by case count as distinct, and it sits at
    /// the accepted bounds. The rest fail for null, empty, 33 monitors, a null entry, or an id that
    /// is blank, 129 characters long or holds a control character. Zero width, height 32769, left
    /// or top one past 65536, a duplicate id, no primary and two primaries also fail.
    /// </summary>
    public static TheoryData<MonitorInfo[]?, bool> Layouts => new()
    {
        { [M("a", true), M("A", left: -65536, top: 65536, width: 32768, height: 1)], true },
        { null, false },
        { [], false },
        { Enumerable.Range(0, 33).Select(i => M($"m{i}", i == 0)).ToArray(), false },
        { [M("a", true), null!], false },
        { [M(" ", true)], false },
        { [M(new string('x', 129), true)], false },
        { [M("a\tb", true)], false },
        { [M("a", true, width: 0)], false },
        { [M("a", true, height: 32769)], false },
        { [M("a", true, left: -65537)], false },
        { [M("a", true, top: 65537)], false },
        { [M("a", true), M("a")], false },
        { [M("a"), M("b")], false },
        { [M("a", true), M("b", true)], false },
    };

    [Theory, MemberData(nameof(Layouts))]
    public void MonitorLayoutRules(MonitorInfo[]? monitors, bool valid) => Assert.Equal(valid, MonitorRules.Valid(monitors!));

    /// <summary>
    /// The frequency equals TimeSpan ticks per second, so a raw timestamp of IdleLimit.Ticks means
    /// exactly IdleLimit has passed since creation at zero.
    /// </summary>
    sealed class TestClock : TimeProvider
    {
        public long Ticks;
        public override long TimestampFrequency => TimeSpan.TicksPerSecond;
        public override long GetTimestamp() => Ticks;
    }

    [Fact]
    public void SessionTurnsIdleAtTheLimitAndInputResetsIt()
    {
        var clock = new TestClock();
        var session = new SessionActivity(clock);
        clock.Ticks = SessionActivity.IdleLimit.Ticks - 1;
        Assert.False(session.IsIdle);
        clock.Ticks = SessionActivity.IdleLimit.Ticks;
        Assert.True(session.IsIdle);
        session.RecordActivity();
        Assert.False(session.IsIdle);
        foreach (var kind in new[] { "click", "down", "up", "move", "wheel", "key" })
        {
            clock.Ticks += SessionActivity.IdleLimit.Ticks;
            // A scroll input leaves the session idle, while each other listed kind resets it.
            session.RecordInput(new RemoteInput("scroll"));
            Assert.True(session.IsIdle);
            session.RecordInput(new RemoteInput(kind));
            Assert.False(session.IsIdle);
        }
    }

    [Fact]
    public void ClipboardTextLimitCountsUtf8Bytes()
    {
        Assert.False(TransferRules.TextValid(null));
        Assert.True(TransferRules.TextValid(new string('a', TransferRules.TextBytes)));
        Assert.False(TransferRules.TextValid(new string('a', TransferRules.TextBytes + 1)));
        // 'é' takes two UTF-8 bytes, so half the limit in characters fills it exactly and one more
        // character overflows.
        Assert.True(TransferRules.TextValid(new string('é', TransferRules.TextBytes / 2)));
        Assert.False(TransferRules.TextValid(new string('é', TransferRules.TextBytes / 2 + 1)));
    }

    /// <summary>
    /// Device names fail with or without an extension, but COM10 is not one of them. Trailing dots
    /// or spaces, control characters and colons also fail.
    /// </summary>
    [Theory]
    [InlineData("report.pdf", true)]
    [InlineData("COM10.txt", true)]
    [InlineData("nul.txt", false)]
    [InlineData("COM1.log", false)]
    [InlineData("CONIN$", false)]
    [InlineData("LPT²", false)]
    [InlineData("", false)]
    [InlineData("   ", false)]
    [InlineData("name.", false)]
    [InlineData("name ", false)]
    [InlineData("a\u0001b", false)]
    [InlineData("a:b", false)]
    public void TransferFileNames(string name, bool valid) => Assert.Equal(valid, TransferRules.NameValid(name));

    [Fact]
    public void TransferFileNameLengthLimit()
    {
        Assert.True(TransferRules.NameValid(new string('n', 180)));
        Assert.False(TransferRules.NameValid(new string('n', 181)));
    }

    static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);

    [Fact]
    public void ProtocolMessagesParseWithWebDefaults()
    {
        // Fields missing from the JSON take the record defaults, so capture quality reads as 70
        // and the omitted command members as null and false.
        var state = JsonSerializer.Deserialize<AgentState>("""
            {"status":"live","inputs":[{"kind":"move","y":5}],"capture":{"maxWidth":1280},
             "commands":[{"id":"c1","kind":"clear","copy":true}]}
            """, Web)!;
        Assert.Equal("live", state.Status);
        Assert.Equal(new RemoteInput("move", Y: 5), state.Inputs.Single());
        Assert.Equal(new CaptureOptions(1280, 70), state.Capture);
        Assert.Equal(new ClipboardCommand("c1", "clear", null, null, true, false), state.Commands!.Single());

        // The omitted top binds to 0, and camelCase names match the record parameters.
        var monitors = JsonSerializer.Deserialize<MonitorInfo[]>("""[{"id":"d1","left":-1920,"width":1920,"height":1080,"primary":true}]""", Web)!;
        Assert.Equal(new MonitorInfo("d1", -1920, 0, 1920, 1080, true), monitors.Single());
    }
}
