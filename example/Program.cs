// The start: loads the scene, then runs frames and presses keys as standard input asks, printing the screen after each line.
using System;
using UnityEngine;

Scene.Load();
Host.Frame();
Console.WriteLine(Scene.Screen());
for (string line; (line = Console.ReadLine()?.Trim()) != null && line.ToLower() != "quit";)
{
    if (!int.TryParse(line, out int frames))
    {
        frames = 1;
        if (Enum.TryParse(line, true, out KeyCode key)) Input.Press(key);
        else if (line != "") Console.WriteLine("unknown key: " + line);
    }
    for (int i = 0; i < frames; i++) Host.Frame();
    Console.WriteLine(Scene.Screen());
}
Application.Quit();
