/*
 * Turns command-line words into the trigger and collision calls that physics would make on one
 * level's car, and prints the scene's state after loading and after each event. Each recognised
 * event is followed by twelve seconds of play, so any timed sequence it starts can settle before
 * State reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a level: `[level] [event ...]`, each event being what physics reports (pick, drop,
/// obstacle, pedestrian); with none, pick, drop, pick, drop.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int number;
        List<string> events = args.ToList();
        // A first word that isn't an integer is kept as an event, so `pick drop` plays level 2.
        if (events.Count > 0 && int.TryParse(events[0], out number))
        {
            events.RemoveAt(0);
        }
        else
        {
            number = 2;
        }
        if (events.Count == 0)
        {
            events.AddRange(new[] { "pick", "drop", "pick", "drop" });
        }
        Level level = new Level(number);
        // This one frame runs Awake and Start on every behaviour the constructor added, so the
        // first state is printed after setup.
        level.Play(1 / 60f);
        Console.WriteLine("level " + number + ", loaded: " + State(level));
        foreach (string word in events)
        {
            switch (word)
            {
                case "pick": level.car.OnTriggerEnter(level.pickPoint); break;
                case "drop": level.car.OnTriggerEnter(level.dropPoint); break;
                case "obstacle": level.car.OnCollisionEnter(new Collision(level.obstacle)); break;
                case "pedestrian": level.car.OnCollisionEnter(new Collision(level.pedestrian)); break;
                // continue skips the play and the print below, so an unknown word spends no time.
                default: Console.WriteLine("unknown event, skipped: " + word); continue;
            }
            level.Play(12);
            Console.WriteLine(word + ": " + State(level));
        }
    }

    static string State(Level level)
    {
        string state = "objectives " + level.gameManager.objectives + ", controls " + level.controlCanvas.alpha
            + (level.counterText.transform.parent.gameObject.activeSelf ? ", counter " + level.counterText.text : "")
            + ", car control " + level.carController.canControl
            + ", complete " + level.gameManager.levelCompletePanel.activeSelf + ", failed " + level.gameManager.levelFailedPanel.activeSelf;
        foreach (CharacterData passenger in level.passengers)
        {
            state += "; " + passenger.character.name + " active " + passenger.character.activeSelf
                + ", in car " + (passenger.character.transform.parent == level.car.transform) + ", at " + passenger.character.transform.position;
        }
        return state;
    }
}
