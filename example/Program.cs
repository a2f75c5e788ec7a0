/*
 * Runs a LandmarkManager from the command line. The first argument is the save path. A bare NAME
 * becomes one of the manager's KeyValues, and NAME=VALUE becomes a landmark to reach. After Start,
 * it prints the KeyValues the manager holds, tries each landmark with ChangeValue and then
 * CheckValue, and saves only when at least one landmark was given.
 */
using System;
using System.Collections.Generic;
using Ese.Persistence;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the engine's part for the scene holding the LandmarkManager.
    /// usage: dotnet run --project example -- SAVEFILE [NAME | NAME=VALUE]...
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- SAVEFILE [NAME | NAME=VALUE]...");
                // Exit code 2 marks a missing save path; a finished run returns 0.
                return 2;
            }

            // The inspector's fields: a bare NAME is a landmark with value 0, NAME=VALUE is reaching one
            var keyValues = new List<KeyValueBundle>();
            var reached = new List<Landmark>();
            for (int i = 1; i < args.Length; i++)
            {
                string[] parts = args[i].Split('=');
                if (parts.Length == 1)
                {
                    keyValues.Add(new KeyValueBundle(parts[0], 0));
                }
                else
                {
                    // parts[1] is parsed as an int, so Tower=3 gives a Landmark named Tower with
                    // value 3.
                    reached.Add(new Landmark(parts[0], int.Parse(parts[1])));
                }
            }

            LandmarkManager manager = new GameObject("LandmarkManager").AddComponent<LandmarkManager>();
            manager.SaveFilePath = args[0];
            manager.KeyValues = keyValues.ToArray();

            // Play begins
            manager.Start();
            foreach (KeyValueBundle keyValue in manager.KeyValues)
            {
                Console.WriteLine(keyValue.Key + "=" + keyValue.Value);
            }

            foreach (Landmark landmark in reached)
            {
                // C# evaluates these operands left to right, so CheckValue runs after ChangeValue
                // and tests the value it has just set.
                Console.WriteLine(landmark.Name + "=" + landmark.Value + ": ChangeValue " + manager.ChangeValue(landmark)
                                  + ", CheckValue " + manager.CheckValue(landmark));
            }
            if (reached.Count > 0)
            {
                manager.Save();
            }
            return 0;
        }
    }
}
