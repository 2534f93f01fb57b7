using UnityEngine;

public class RagdollGenerator : MonoBehaviour
{
    public GameObject ragDoll;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Spawns the ragdoll with each bone in the pedestrian's current pose, then hides the
    /// pedestrian and loses the level.
    /// </summary>
    public void GenerateRagdoll()
    {
        GameObject rdvariable = Instantiate(ragDoll, transform.position, transform.rotation);
        Transform[] targetRaggDollBones = rdvariable.GetComponentsInChildren<Transform>();
        Transform[] originalBones = this.transform.GetComponentsInChildren<Transform>();


        for (int i = 0; i < targetRaggDollBones.Length; i++)
        {
            for (int j = 0; j < originalBones.Length; j++)
            {
                // Bones are matched by name and the first match wins. Ragdoll bones with no match
                // keep the prefab pose.
                if (originalBones[j].name.CompareTo(targetRaggDollBones[i].name) == 0)
                {
                    targetRaggDollBones[i].position = originalBones[j].position;
                    targetRaggDollBones[i].rotation = originalBones[j].rotation;
                    break;
                }
            }
        }
        this.transform.gameObject.SetActive(false);
        GameManager.Instance.GameLoose();
    }
}
