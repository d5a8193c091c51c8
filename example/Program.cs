// The host: it does Unity's part for the game's code. It sets the platform this run plays (the first
// argument, WindowsEditor when none), puts the ILContent on a GameObject with a blank web view panel
// and starts it, then runs each C# line typed at its prompt against the game's code, as the rest of the
// game would call it. It steps the engine's frames with the real time elapsed: one as a line is read,
// one after it runs.
using System;
using System.Diagnostics;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using UnityEngine;
using GameStone;
using ILGame;

Application.platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.WindowsEditor;
Console.WriteLine("platform " + Application.platform);
EventID.SDK_EVENT_WEBVIEW.gameEventAddListener(values => Console.WriteLine("event SDK_EVENT_WEBVIEW " + string.Join(", ", values)));
EventID.Guide_OpenWindow.gameEventAddListener(values => Console.WriteLine("event Guide_OpenWindow " + string.Join(", ", values)));

Host host = new Host { content = new GameObject("GameStone").AddComponent<ILContent>() };
host.content.WebViewPanel = new GameObject("WebViewPanel");
host.content.Start();

ScriptOptions options = ScriptOptions.Default
    .AddReferences(typeof(WebviewMgr).Assembly, typeof(GameObject).Assembly, typeof(LitJson.JsonMapper).Assembly)
    .AddImports("System", "System.Linq", "System.Collections.Generic", "UnityEngine", "UnityEngine.UI", "FairyGUI",
        "Zero", "ZeroHot", "LitJson", "GameStone", "GameProtocol", "ILGame");
ScriptState<object> state = null;
Stopwatch clock = Stopwatch.StartNew();
void Frame()
{
    Time.Step((float)clock.Elapsed.TotalSeconds);
    clock.Restart();
}
Frame();
while (true)
{
    Console.Write("> ");
    string line = Console.ReadLine();
    if (line == null)
    {
        break;
    }
    Frame();
    if (line.Trim().Length == 0)
    {
        continue;
    }
    try
    {
        state = state == null ? await CSharpScript.RunAsync(line, options, host) : await state.ContinueWithAsync(line, options);
        if (state.ReturnValue != null)
        {
            Console.WriteLine(state.ReturnValue);
        }
    }
    catch (CompilationErrorException e)
    {
        Console.WriteLine(string.Join(Environment.NewLine, e.Diagnostics));
    }
    catch (Exception e)
    {
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
    Frame();
}

public class Host
{
    public ILContent content;
}
