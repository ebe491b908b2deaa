/*
 * Records one award's id, kind and decimal amount, with a readable ToString.
 */
using UnityEngine;

public struct Award
{
	public string id;
	public string kind;
	public decimal amount;

	public override string ToString()
	{
		return "Award: id=" + this.id + ", kind=" + this.kind + ", amount=" + this.amount;
	}
}
