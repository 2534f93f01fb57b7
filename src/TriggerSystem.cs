/*
 * Handles this vehicle's triggers and collisions. Entering a PickPoint or DropPoint completes a
 * task and fades in; two seconds later it snaps the vehicle to the point and starts boarding or
 * exit on CharacterManager. Hitting a layer 8 object turns it into a ragdoll. While counting is
 * enabled, each layer 11 hit lowers an on-screen counter, and reaching zero loses the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TriggerSystem : MonoBehaviour
{
    public Text collisionCounterText;
    /// <summary>
    /// Remaining hits allowed, reloaded from GMF_GameController whenever counting is enabled.
    /// </summary>
    short collisionCounter;
    bool enableCollision;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnTriggerEnter(Collider triggeredObject)
    {
        switch (triggeredObject.tag)
        {
            case "PickPoint":

                switch (GameManager.Instance.currentLevel)
                {
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        // On levels 2 to 8 each pickup moves CharacterManager's range on by one
                        // character.
                        FindObjectOfType<CharacterManager>().SetMaxIterationIndex(0);
                        FindObjectOfType<CharacterManager>().SetMaxIterationIndex(1);
                        break;
                }
                GameManager.Instance.TaskComplete();
                Fader.Instance.FadeIn(1);
                StartCoroutine(WaitForSometime(triggeredObject.gameObject));
                break;
            case "DropPoint":
                GameManager.Instance.TaskComplete();
                Fader.Instance.FadeIn(1);
                StartCoroutine(WaitForSometime(triggeredObject.gameObject));
                break;
        }
    }

    public void OnCollisionEnter(Collision collidedObject)
    {
        switch (collidedObject.gameObject.layer)
        {
            case 8:
                collidedObject.gameObject.GetComponent<RagdollGenerator>().GenerateRagdoll();
                break;
            case 11:
                if (enableCollision)
                {
                    // Layer 0 keeps the same object from counting again until ResetLayer restores
                    // layer 11 after three seconds.
                    collidedObject.gameObject.layer = 0;
                    collisionCounter--;
                    collisionCounterText.text = collisionCounter.ToString();
                    // At zero or below, driving stops, the characters are dropped at the
                    // interaction point and the level is lost.
                    if(collisionCounter <= 0)
                    {
                        FindObjectOfType<RCC_CarControllerV3>().canControl = false;
                        FindObjectOfType<CharacterManager>().CharacterExit(true);
                        GameManager.Instance.GameLoose();
                    }
                    StartCoroutine(ResetLayer(collidedObject.gameObject));
                }
                break;
        }
    }

    /// <summary>
    /// Runs behind the fade, snapping the vehicle to the point's pose while control canvas 0 is
    /// hidden.
    /// </summary>
    private IEnumerator WaitForSometime(GameObject triggeredObject)
    {
        yield return new WaitForSeconds(2);
        FindObjectOfType<GMF_GameController>().DeActivatePlayer(GameManager.Instance.ReturnPlayer());
        gameObject.transform.position = triggeredObject.transform.position;
        gameObject.transform.rotation = triggeredObject.transform.rotation;
        GameManager.Instance.HandleControlCanvas(0, false);
        if (triggeredObject.CompareTag("PickPoint"))
        {
            FindObjectOfType<CharacterManager>().CharacterSitting();
        }
        else
        {
            FindObjectOfType<CharacterManager>().CharacterExit(false);
        }
        Fader.Instance.FadeOut(1);
        yield return new WaitForSeconds(1.2f);
    }

    void ResetCollisionCounter()
    {
        collisionCounterText.gameObject.transform.parent.gameObject.SetActive(true);
        collisionCounter = FindObjectOfType<GMF_GameController>().ReturnCollisionCounter();
        collisionCounterText.text = collisionCounter.ToString();
    }

    public void EnableCollision()
    {
        enableCollision = true;
        ResetCollisionCounter();
    }

    public void DisableCollision()
    {
        enableCollision = false;
        collisionCounterText.gameObject.transform.parent.gameObject.SetActive(false);
    }

    IEnumerator ResetLayer(GameObject collidedObject)
    {
        yield return new WaitForSeconds(3);
        collidedObject.layer = 11;
        StopCoroutine(ResetLayer(null));
    }

}
