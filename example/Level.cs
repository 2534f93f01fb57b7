/*
 * Builds a whole level scene and keeps handles on its parts, so that a caller can send the car
 * physics events and advance time. Every behaviour the constructor adds waits in Engine's loading
 * list until the first Play call runs Awake and Start. Play then moves the shared Engine clock on
 * in fixed frames of 1/60 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one level scene as the engine would load it, with the fields set as in the Inspector,
/// and plays the host's part: physics reports and frames.
/// </summary>
public class Level
{
    public GameManager gameManager;
    public TriggerSystem car;
    public RCC_CarControllerV3 carController;
    public CanvasGroup controlCanvas;
    public Text counterText;
    public Collider pickPoint, dropPoint;
    public GameObject interactionPoint, obstacle, pedestrian, ragDoll;
    public List<CharacterData> passengers = new List<CharacterData>();

    const int passengerCount = 2;

    public Level(int number)
    {
        // Engine's lists are static, so without this the previous level's objects would still
        // answer tag and type searches, and its queued invokes and coroutines would keep running.
        Engine.Clear();
        GameObject manager = new GameObject("GameManager");
        gameManager = manager.AddComponent<GameManager>();
        // Levels 2 to 8 start at 2 * passengerCount + 1 = 5 objectives; any other number,
        // including 1, 9 or 0, starts at 3.
        bool onePerPickup = number >= 2 && number <= 8;
        gameManager.levelDebugging = new LevelDebugging { levelNumber = number, objectivesLeft = onePerPickup ? 2 * passengerCount + 1 : 3 };
        manager.AddComponent<GMF_GameController>().collisionCounter = 3;
        controlCanvas = new GameObject("ControlCanvas").AddComponent<CanvasGroup>();
        gameManager.controlCanvas = controlCanvas;
        CanvasGroup fadeCanvas = new GameObject("FadeCanvas").AddComponent<CanvasGroup>();
        // A new CanvasGroup starts at alpha 1, so the fade cover has to be cleared by hand.
        fadeCanvas.alpha = 0;
        manager.AddComponent<Fader>().fadeCanvas = fadeCanvas;
        gameManager.levelCompletePanel = Place("LevelCompletePanel", 0, 0, false);
        gameManager.levelFailedPanel = Place("LevelFailedPanel", 0, 0, false);

        gameManager.player = Place("Car", 0, -10, true);
        car = gameManager.player.AddComponent<TriggerSystem>();
        carController = gameManager.player.AddComponent<RCC_CarControllerV3>();
        carController.canControl = true;
        counterText = Place("CounterText", 0, 0, true).AddComponent<Text>();
        // Whether the counter is shown is read from this panel's active flag, not from the text
        // object, which is itself active.
        counterText.transform.parent = Place("CounterPanel", 0, 0, false).transform;
        car.collisionCounterText = counterText;

        interactionPoint = Place("InteractionPoint", 1, 0, true);
        interactionPoint.tag = "InteractionPoint";
        CharacterManager characterManager = Place("CharacterManager", 0, 0, true).AddComponent<CharacterManager>();
        characterManager.levelCharacters = new List<LevelCharacters>();
        // Each level number from 1 up gets one entry, and only the last entry holds the
        // passengers. For number 3 the list is null, null, passengers, so index number - 1 has
        // them; a number below 1 leaves the list empty.
        for (int i = 1; i <= number; i++)
        {
            characterManager.levelCharacters.Add(new LevelCharacters { characters = i == number ? passengers : null });
        }
        for (int i = 0; i < passengerCount; i++)
        {
            GameObject character = Place("Passenger" + i, -1 - i, 0, true);
            character.AddComponent<Animator>();
            passengers.Add(new CharacterData { character = character, characterStand = Place("Stand" + i, 20 + i, 3, true).transform, animatedCamera = Place("AnimatedCamera" + i, 0, 0, false) });
        }

        pickPoint = Place("PickPoint", 0, 2, true).AddComponent<Collider>();
        pickPoint.gameObject.tag = "PickPoint";
        pickPoint.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        dropPoint = Place("DropPoint", 20, 2, true).AddComponent<Collider>();
        dropPoint.gameObject.tag = "DropPoint";
        obstacle = Place("Obstacle", 10, 5, true);
        obstacle.layer = 11;

        pedestrian = Place("Pedestrian", 5, 5, true);
        pedestrian.layer = 8;
        pedestrian.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        Transform hips = Place("Hips", 5, 6, true).transform;
        hips.parent = pedestrian.transform;
        hips.rotation = Quaternion.LookRotation(new Vector3(1, 1, 0));
        Place("Head", 5, 7, true).transform.parent = hips;
        // The template is inactive, so a tag search for Ragdoll finds only a spawned copy. Its
        // Tail bone, which the pedestrian lacks, lets a test tell copied poses from the template's
        // own.
        ragDoll = Place("Ragdoll", 0, 0, false);
        ragDoll.tag = "Ragdoll";
        Place("Hips", 0, 1, true).transform.parent = ragDoll.transform;
        Place("Head", 0, 2, true).transform.parent = ragDoll.transform;
        Place("Tail", 0, -1, true).transform.parent = ragDoll.transform;
        pedestrian.AddComponent<RagdollGenerator>().ragDoll = ragDoll;
    }

    static GameObject Place(string name, float x, float z, bool active)
    {
        GameObject placed = new GameObject(name);
        placed.transform.position = new Vector3(x, 0, z);
        placed.SetActive(active);
        return placed;
    }

    /// <summary>Runs frames of 1/60 s for that long.</summary>
    public void Play(float seconds)
    {
        // The frame count is seconds * 60, rounded up: Play(12) runs 720 frames, any positive time
        // runs at least one, and zero or less runs none.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Step(1 / 60f);
        }
    }
}
