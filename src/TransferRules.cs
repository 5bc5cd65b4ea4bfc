/*
 * Holds the size limits for transfers (256 KiB chunks, 100 MiB per file, 200 MiB per session, 1
 * MiB of text) and checks clipboard text and Windows file names against them.
 */
using System.Buffers;
using System.Drawing.Imaging;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text;
using System.Threading.Channels;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace RemoteSupport;
public sealed record ClipboardResult(string Kind,string? Text=null,TransferFileInfo[]? Files=null,string? Error=null);

public static class TransferRules{public const int ChunkBytes=256*1024;public const long FileBytes=100L*1024*1024,SessionBytes=200L*1024*1024;public const int TextBytes=1024*1024;
/// <summary>
/// The character-count test runs first because UTF-8 never uses fewer bytes than UTF-16 characters,
/// so over-long text is rejected before any byte counting.
/// </summary>
public static bool TextValid(string? text)=>text!=null&&text.Length<=TextBytes&&Encoding.UTF8.GetByteCount(text)<=TextBytes;
/// <summary>
/// Device names are tested on the part before the first dot, so "con.txt" and "com1.log" both fail,
/// and superscript digits count for COM and LPT.
/// </summary>
public static bool NameValid(string name){if(string.IsNullOrWhiteSpace(name)||name.Length>180||name.EndsWith('.')||name.EndsWith(' ')||name=="."||name=="..")return false;if(name.Any(c=>c<32||"<>:\"/\\|?*".Contains(c)))return false;var dev=name.Split('.')[0].ToUpperInvariant();return dev is not ("CON"or"PRN"or"AUX"or"NUL"or"CONIN$"or"CONOUT$")&&!System.Text.RegularExpressions.Regex.IsMatch(dev,@"^(COM|LPT)[1-9¹²³]$");}
}
