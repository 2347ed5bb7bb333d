// Plays the game from standard input: each line is a number of seconds and the names of the keys held for that long.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

MeteorScene scene = new MeteorScene();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 0)
    {
        // Invariant culture, so 0.5 reads alike everywhere; an unknown key name throws and ends
        // the run.
        MeteorScene.Play(float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
        Console.WriteLine($"{Time.time,6:0.00} Player at {scene.Player.transform.position}");
    }
}
