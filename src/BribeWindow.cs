/*
 * Declares an empty MonoBehaviour component with no fields or behaviour of its own.
 */
using Com.Scheduler;
using UnityEngine;

public class BribeWindow : MonoBehaviour {
}
