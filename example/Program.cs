// The start: one short scripted session through the game, played as a person would on the host,
// printing what the scripts did.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name);
        Host.Start();

        // Through the instructions' pages and back to the main menu.
        Object.FindObjectOfType<main>().simulator();
        Host.Frames(2);
        Host.Press(InstructionsScene.Next);
        Host.Press(InstructionsScene.Back);

        Object.FindObjectOfType<main>().exitapp();
        Console.WriteLine(quit ? "Exit: the application quit." : "Exit: the application did not quit.");
    }
}
