/*
 * Keeps an enableUI flag and receives NGUI clicks without acting on them.
 */
using UnityEngine;

public class DisableTournamentUIFromGameControl : MonoBehaviour {

	public bool enableUI = false;
	
	void OnClick ()
	{
	}
}
