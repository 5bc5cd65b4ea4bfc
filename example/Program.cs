/*
 * Loads agent state JSON from the first argument with web defaults. It prints valid or invalid for
 * the capture options, each command's text and each attached file name. An optional second
 * argument names a monitor array that is checked as one layout.
 */
using System.Text.Json;
using RemoteSupport;

var web = new JsonSerializerOptions(JsonSerializerDefaults.Web);
var state = JsonSerializer.Deserialize<AgentState>(File.ReadAllText(args[0]), web)!;
string Check(bool valid) => valid ? "valid" : "invalid";

if (state.Capture is { } capture) Console.WriteLine($"capture: {Check(capture.IsValid())}");
foreach (var command in state.Commands ?? [])
{
    if (command.Text is { } text) Console.WriteLine($"text {command.Id}: {Check(TransferRules.TextValid(text))}");
    foreach (var file in command.Files ?? []) Console.WriteLine($"file {command.Id} {file.Name}: {Check(TransferRules.NameValid(file.Name))}");
}
if (args.Length > 1)
    Console.WriteLine($"monitors: {Check(MonitorRules.Valid(JsonSerializer.Deserialize<MonitorInfo[]>(File.ReadAllText(args[1]), web)!))}");
