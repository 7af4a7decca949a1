using System;
using System.Linq;

/// <summary>
/// The start: makes the Gameplay scene, prints its objects, then reads one command a line from
/// standard input and prints one status line after each. Options: --tournament, --test-mode.
/// </summary>
public static class Program
{
    public static void Main(string[] i_Args)
    {
        GameplayScene scene = new GameplayScene(i_Args.Contains("--tournament"), i_Args.Contains("--test-mode"));
        foreach (UnityEngine.GameObject go in scene.m_Objects)
        {
            Console.WriteLine(go.name + " " + go.transform.position);
        }
        scene.Wait(0.02f);
        Console.WriteLine(scene.Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            string output = scene.Run(line);
            if (output != null) Console.WriteLine(output);
            Console.WriteLine(scene.Status());
        }
    }
}
