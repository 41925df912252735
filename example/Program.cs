// The host's start: builds the scene, then for each typed command clicks, runs the loop and prints
// the screen line.
using System;

var scene = new Scene();
Console.WriteLine(scene.ScreenLine());
string command;
while ((command = Console.ReadLine()) != null)
    Console.WriteLine(scene.Command(command));
