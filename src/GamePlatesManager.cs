/*
 * Pairs an event type with an inspector-assigned array of game plates.
 */
using UnityEngine;

public class GamePlatesManager : MonoBehaviour
{
	public GameEvent.Type eventType;
	public GamePlate[] gamePlates;
}
