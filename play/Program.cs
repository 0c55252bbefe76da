// The start: builds the scene, runs it in real time and reads typed commands, printing the screen
// as text after each; Escape on a menu or the end of input ends it.
using System;
using UnityEngine;

Scene.Build();
Host.realTime = true;
Host.Start();
Console.Write(Engine.Screen());
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
	string problem = Host.Command(line);
	Console.WriteLine(problem == "" ? "--" : "-- " + problem);
	Console.Write(Engine.Screen());
}
