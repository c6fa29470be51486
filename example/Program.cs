// Plays the Unity engine's part: runs the robot scene at about 60 frames a second until standard input
// closes, takes each input line as a user action, and prints what changed on screen after each frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

var scene = new RobotScene();
var lines = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        lines.Add(line);
    }
    lines.CompleteAdding();
}) { IsBackground = true }.Start();

var shown = new Dictionary<string, string>();
string show(Func<object> value) => Convert.ToString(value(), CultureInfo.InvariantCulture).Replace("\n", " ");
foreach (var (name, value) in scene.screen)
{
    shown[name] = show(value);
}
var clock = System.Diagnostics.Stopwatch.StartNew();
while (!lines.IsCompleted)
{
    while (lines.TryTake(out var line))
    {
        try
        {
            scene.act(line);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
    scene.frame((float) clock.Elapsed.TotalSeconds);
    foreach (var (name, value) in scene.screen)
    {
        var now = show(value);
        if (shown[name] != now)
        {
            Console.WriteLine(name + ": " + now);
            shown[name] = now;
        }
    }
    Thread.Sleep(16);
}
