/*
 * Moves the current level's passengers between a shared interaction point, the player and their
 * stand points. Init caches each character's Animator and makes the interaction point everyone's
 * seat. CharacterSitting aims every character at the interaction point and ticks CharacterMoving
 * every 0.03 s; characters that arrive are hidden and parented to the player, and ClearAll ends
 * the ticking once none is left walking. CharacterExit instead releases the characters from the
 * player one at a time through a coroutine. Only characters in the range startIndex to
 * maxIteration are affected, and SetMaxIterationIndex moves that range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    [Header("Level's Characters")]
    public List<LevelCharacters> levelCharacters;
    Transform currentPlayerToLookAt;
    Transform interactionPoint;
    /// <summary>
    /// Per-character targets, indexed like the characters list: the interaction point while
    /// boarding, each stand transform on exit.
    /// </summary>
    List<Transform> startPoint;
    /// <summary>
    /// indexSetting is set by the first SetMaxIterationIndex call and from then on stops
    /// CharacterMoving from resetting startIndex to zero.
    /// </summary>
    bool repeatFlag, indexSetting;
    float distance, step;
    /// <summary>
    /// Half-open range of character indexes acted on; Init starts it at the whole list.
    /// </summary>
    int startIndex, maxIteration;
    float speed = 1;

    private void Start()
    {
        Init();
    }

    void Init()
    {
        startPoint = new List<Transform>();
        interactionPoint = GameObject.FindGameObjectWithTag("InteractionPoint").transform;
        maxIteration = levelCharacters[GameManager.Instance.currentLevel - 1].characters.Count;
        for(int i = 0; i < maxIteration; i++)
        {
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].animator = levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.GetComponent<Animator>();
            // Every seat is the same interaction point, so each boarded character is snapped to
            // that one pose.
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].characterSeat = interactionPoint;
        }

        SetLookAtPlayer();
    }

    void Update()
    {

    }

    public void SetLookAtPlayer()
    {
        currentPlayerToLookAt = GameManager.Instance.ReturnPlayer().transform;
    }
    public void CharacterSitting()
    {
        GameManager.Instance.HandleControlCanvas(0, false);
        FindObjectOfType<TriggerSystem>().EnableCollision();
        // One entry per character in the level, not just those in range, so startPoint[i] is valid
        // for every i in the range.
        startPoint.Clear();
        for(int i = 0; i < levelCharacters[GameManager.Instance.currentLevel - 1].characters.Count; i++)
        {
            startPoint.Add(interactionPoint);
        }
        for (int i = startIndex; i<maxIteration; i++)
        {
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].animatedCamera.SetActive(true);
        }
        InvokeRepeating("CharacterMoving", 0, 0.03f);
    }

    public void CharacterExit(bool collisionFlag)
    {
        FindObjectOfType<TriggerSystem>().DisableCollision();
        InitEndPoints();
        // A true collisionFlag puts characters at the interaction point instead of their stands.
        StartCoroutine(SetCharacterPosition(collisionFlag));
    }

    void InitEndPoints()
    {
        startPoint.Clear();
        for (int i = 0; i < levelCharacters[GameManager.Instance.currentLevel - 1].characters.Count; i++)
        {
            startPoint.Add(levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].characterStand);
        }
    }

    private IEnumerator SetCharacterPosition(bool collisionFlag)
    {
        // Two seconds between characters; clearing both flags makes each one eligible to board
        // again.
        for (int i = startIndex; i < maxIteration; i++)
        {
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.SetActive(true);
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].animator.SetTrigger("Idle");
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.parent = null;
            if (!collisionFlag)
            {
                levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.position = levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].characterStand.position;
                levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.rotation = levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].characterStand.rotation;
            }
            else
            {
                levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.position = interactionPoint.position;
                levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.rotation = interactionPoint.rotation;
            }
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].sitFlag = false;
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].exitFlag = false;
            yield return new WaitForSeconds(2f);
        }
        FindObjectOfType<GMF_GameController>().ActivatePlayer(GameManager.Instance.ReturnPlayer());
        // Only when objectives equals 1 does the exit complete the task; any other value brings
        // back control canvas 1.
        if (GameManager.Instance.objectives == 1)
        {
            GameManager.Instance.HandleControlCanvas(0, false);
            GameManager.Instance.TaskComplete();
        }
        else
        {
            GameManager.Instance.HandleControlCanvas(1, true);
        }
        StopAllCoroutines();
    }
    /// <summary>
    /// Seats character i: hides it, snaps it to its seat and parents it to the player so it rides
    /// along. Setting both flags drops it from CharacterMoving's loops, and clearing walk lets Walk
    /// fire again on the next boarding.
    /// </summary>
    void CharacterMovement(int i)
    {
        if (!levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].sitFlag)
        {
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.SetActive(false);
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.position = levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].characterSeat.position;
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.rotation = levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].characterSeat.rotation;
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.parent = currentPlayerToLookAt;
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].sitFlag = true;
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].exitFlag = true;
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].walk = false;
        }
    }

    /// <summary>
    /// One boarding tick moves each waiting character 0.03 units toward its target at the default
    /// speed and seats it within 0.15 units. From 1 unit away that takes 29 ticks, about 0.87 s.
    /// </summary>
    void CharacterMoving()
    {
        int i = 0;
        repeatFlag = false;
        if (!indexSetting)
        {
            startIndex = 0;
        }
        for (i = startIndex; i < maxIteration; i++)
        {
            if (!levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].sitFlag && !levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].exitFlag)
            {
                levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.LookAt(startPoint[i]);
                step = speed * 0.03f;
                levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.position = Vector3.MoveTowards(levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.position, startPoint[i].position, step);
                distance = Vector3.Distance(startPoint[i].position, levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].character.transform.position);
                if (distance < 0.15f)
                {
                    CharacterMovement(i);
                }
                // The walk flag makes the Walk trigger fire only once per trip.
                if (!levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].walk)
                {
                    levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].animator.SetTrigger("Walk");
                    levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].walk = true;
                }
            }
        }
        // Checked after moving, so characters seated this tick no longer keep the ticking alive.
        for (i=startIndex; i < maxIteration; i++)
        {
            if (!levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].sitFlag && !levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].exitFlag)
            {
                repeatFlag = true;
                break;
            }
        }
        if (!repeatFlag)
        {
            ClearAll();
        }
    }

    /// <summary>
    /// Ends boarding by stopping the repeating tick, giving control back and turning off the
    /// range's cameras.
    /// </summary>
    void ClearAll()
    {
        GameManager.Instance.HandleControlCanvas(1, true);
        CancelInvoke();
        FindObjectOfType<GMF_GameController>().ActivatePlayer(GameManager.Instance.ReturnPlayer());
        for (int i=startIndex; i<maxIteration; i++)
        {
            levelCharacters[GameManager.Instance.currentLevel - 1].characters[i].animatedCamera.SetActive(false);
        }
    }

    void SetStartIndex(int index)
    {
        startIndex = index;
    }
    /// <summary>
    /// The first call replaces maxIteration; each later call starts the range at the old end and
    /// extends it by index. With the 0-then-1 calls made on each pickup, the first pickup gives
    /// range 0..1 and the second 1..2, one new character each time.
    /// </summary>
    public void SetMaxIterationIndex(int index)
    {
        if (!indexSetting)
        {
            indexSetting = true;
            maxIteration = index;
        }
        else
        {
            SetStartIndex(maxIteration);
            maxIteration = maxIteration + index;
        }
    }
}

/// <summary>
/// One level's passengers, as the Inspector group of CharacterManager.
/// </summary>
[System.Serializable]
public class LevelCharacters
{
    public List<CharacterData> characters;
}

[System.Serializable]
public class CharacterData
{
    public GameObject character;
    public GameObject animatedCamera;
    public Animator animator;
    public Transform characterSeat;
    public Transform characterStand;
    public bool sitFlag, exitFlag, walk;
}
