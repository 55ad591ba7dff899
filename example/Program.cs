// The start: one short scripted session through the game, played as a person would on the host,
// printing what the scripts did.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // Only the quitting event sets this, so the last line reports whether exitapp quit the
        // application.
        Application.quitting += () => quit = true;
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name);
        // A fixed seed makes repeated runs print the same output wherever the scripts use Random.
        Random.InitState(7);
        Host.Start();

        // To the simulator through the instructions' Skip.
        Object.FindObjectOfType<main>().simulator();
        // Two frames let the Instructions scene load and its scripts Start before Skip is pressed.
        Host.Frames(2);
        Host.Press(InstructionsScene.Skip);

        LEDLight led = SimulatorScene.WorkingCircuit();
        IntegratedCircuit chip = Object.FindObjectOfType<IntegratedCircuit>();
        Console.WriteLine($"{chip.GetICName()} chip installed: {chip.Installed}, at {chip.transform.position}");
        Console.WriteLine($"LED installed: {led.Installed}, negative leg connected: {led.negativeConnected}, positive leg connected: {led.positiveConnected}");
        foreach (WirePort port in SimulatorScene.Ports)
        {
            // Each wire sits in two ports; printing from its port 0 only lists every wire once.
            if (port.WirePlaced && port.Wire.GetWirePort(0) == port)
            {
                Console.WriteLine($"Wire connected from {port.transform.position} to {port.Wire.GetWirePort(1).transform.position}");
            }
        }

        Host.Click(SimulatorScene.BatteryPoint);
        Console.WriteLine($"Battery pressed: simulation {(WireManager.Instance.SimulateMode ? "on" : "off")}, LED {(led.IsTurnedOn ? "lit" : "dark")}");
        // (-2, -1.5) is the end of the wire into pin 2's column, one port below the pin at (-2,
        // -0.5).
        Host.DoubleClick(new Vector3(-2, -1.5f));
        Console.WriteLine($"Wire into pin 2 removed: LED {(led.IsTurnedOn ? "lit" : "dark")}");
        Host.Press(SimulatorScene.Submit);
        Console.WriteLine("Submit: " + SimulatorScene.NotificationText.text);

        // Back to the main menu through the back dialog.
        Host.PressKey(KeyCode.Escape);
        Host.Press(SimulatorScene.ConfirmBack);

        // The logic-gate quiz, answered to the round's end.
        Object.FindObjectOfType<main>().quiz_lg();
        Host.Frames(3);
        Host.Press(QuizScenes.StartButton);
        // Each pass answers one question correctly; the loop ends once the question display is
        // hidden.
        while (QuizScenes.QuestionDisplay.activeSelf)
        {
            string question = QuizScenes.Question.text;
            string answer = QuizScenes.Answer(true);
            Console.WriteLine($"{question} {answer}. {QuizScenes.Score.text}");
        }
        Console.WriteLine($"Round over. {QuizScenes.Score.text}");
        Host.Press(QuizScenes.ReturnButton);

        Object.FindObjectOfType<main>().exitapp();
        Console.WriteLine(quit ? "Exit: the application quit." : "Exit: the application did not quit.");
    }
}
