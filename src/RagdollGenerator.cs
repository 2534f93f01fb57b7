/*
 * Swaps this object for a ragdoll posed like it. GenerateRagdoll spawns the ragDoll prefab at this
 * transform and copies each bone's position and rotation from the first same-named transform under
 * this object, leaving unmatched bones in the prefab pose. It then hides this object and reports a
 * loss to GameManager.
 */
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

    public void GenerateRagdoll()
    {
        GameObject ragdollInstance = Instantiate(ragDoll, transform.position, transform.rotation);
        Transform[] targetRagdollBones = ragdollInstance.GetComponentsInChildren<Transform>();
        Transform[] originalBones = this.transform.GetComponentsInChildren<Transform>();


        for (int i = 0; i < targetRagdollBones.Length; i++)
        {
            for (int j = 0; j < originalBones.Length; j++)
            {
                if (originalBones[j].name.CompareTo(targetRagdollBones[i].name) == 0)
                {
                    targetRagdollBones[i].position = originalBones[j].position;
                    targetRagdollBones[i].rotation = originalBones[j].rotation;
                    break;
                }
            }
        }
        this.transform.gameObject.SetActive(false);
        GameManager.Instance.GameLoose();
    }
}
