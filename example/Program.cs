/*
 * Runs level 1 end to end on the stub host, printing the four HUD texts after each step and then
 * the saved progress.
 */
using System;
using System.Linq;

using UnityEngine;

// Level 1 played as the Unity player would run it: countdown, arches, arrival.
Scenes.Setup();
Scenes.Load(1);
for (int i = 0; i < 3; i++)
{
	Show();
	// Each tick adds one real second, which the countdown waits on.
	Host.Tick(1);
}
for (int arch = 0; arch < 3; arch++)
{
	Host.Tick(5);
	Scenes.PassArch(arch);
	Host.Tick(0);
	Show();
}
Host.Tick(5);
Host.Touch(Scenes.Player, GameObject.FindGameObjectWithTag("EndPoint"));
Host.Tick(0);
Show();
Console.WriteLine("Saved: level 1 has {0} stars, level 2 is {1}.", GameManager.LevelStars[0] - 1, GameManager.LevelStars[1] > 0 ? "unlocked" : "locked");

void Show()
{
	Console.WriteLine("> " + string.Join("  ", new[] { "Countdown", "Timer", "Progress", "Result" }.Select(n => n + ": " + GameObject.Find(n).GetComponent<TextMesh>().text)));
}
