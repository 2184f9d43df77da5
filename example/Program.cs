// Starts the game at its title screen and plays it by typed commands, one a line.
using System;
using UnityEngine;

Host.Boot();
Console.WriteLine(Host.Help);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (!Host.Run(line)) Console.WriteLine(Host.Help);
}
