/*
 * Prints the Scene's status for each console line until quit.
 */
using System;
using UnityEngine;

Scene scene = new Scene();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(scene.Step(line));
}
