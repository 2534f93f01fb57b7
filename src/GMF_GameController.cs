using UnityEngine;

/// <summary>
/// Switches the player's car controller on and off and holds the level's obstacle allowance.
/// </summary>
public class GMF_GameController : MonoBehaviour
{
    [Header("Obstacle hits allowed with passengers aboard")]
    public short collisionCounter;

    public void ActivatePlayer(GameObject player)
    {
        player.GetComponent<RCC_CarControllerV3>().canControl = true;
    }

    public void DeActivatePlayer(GameObject player)
    {
        player.GetComponent<RCC_CarControllerV3>().canControl = false;
    }

    public short ReturnCollisionCounter()
    {
        return collisionCounter;
    }
}
