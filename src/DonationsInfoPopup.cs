/*
 * Declares an empty component with no fields, methods or state of its own.
 */
using UnityEngine;

public class DonationsInfoPopup : MonoBehaviour
{
}
