/*
 * Holds an inspector-assigned midpoint transform for flying stars and has no behaviour of its own.
 */
using UnityEngine;

public class FreeSpinFlyingStarsPanel : MonoBehaviour
{
    public Transform flyingStarMidPoint;

}
