/*
 * Immutable records for file offers, per-file transfer progress with a SHA-256 field, and
 * clipboard requests and commands carrying text or file entries.
 */
namespace RemoteSupport;

public sealed record FileOffer(string Name, long Length, string Direction);
public sealed record TransferFileInfo(string Id, string Name, long Length, long Received, bool Ready, string Sha256);
public sealed record ClipboardRequest(string Kind, string? Text = null, string[]? Files = null, bool Copy = false, bool Paste = false);
public sealed record ClipboardCommand(string Id, string Kind, string? Text, TransferFileInfo[]? Files, bool Copy, bool Paste);
