// Marks a symbol position object created by the symbol position manager, so it can be picked out in the scene.
using UnityEngine;

public class GizmoPoint : MonoBehaviour
{
}
