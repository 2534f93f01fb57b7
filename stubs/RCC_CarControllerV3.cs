// Stand-in for the car controller, a bought asset that no registry serves: only the switch that
// the scripts set. It drives nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}
