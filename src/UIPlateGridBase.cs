/*
 * Keeps a list of plate instances under a grid and matches it to a requested count. EditList
 * creates or destroys plates to reach the count, then calls the overridable SortAndUpdateInfo. It
 * repositions the grid 0.1 seconds later. Setting test in the inspector runs EditList(count) on
 * the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPlateGridBase:MonoBehaviour
{
	public int count;

	public UIGrid grid;

	public UIPlateBase platePrefab;

	public List<UIPlateBase> plateList = new List<UIPlateBase>();
	
	public bool test;

	protected virtual void Update()
	{
		if(test)
		{
			test = false;
			EditList(count);
		}
	}

	public void EditList(int itemCount)
	{
		if(itemCount>0)
		{

			// An unchanged count only re-sorts, with no reposition.
			if(plateList.Count == itemCount)
			{
				SortAndUpdateInfo();
				return;
			}

			if(plateList.Count == 0)
			{
				CreatePlates(itemCount);
			}
			else
			{

				// The difference is measured against itemCount, the number of plates wanted.
				int difference = Mathf.Abs(plateList.Count-itemCount);

				if(plateList.Count>itemCount)
				{
					// Example: 7 plates and itemCount 4 destroy 3.
					DestroyPlates(difference);
				}
				else
				{
					CreatePlates(difference);
				}
			}

			SortAndUpdateInfo();

			// Unity's Destroy takes effect at the end of the frame, so the delay lets removed
			// plates vanish before layout.
			Invoke("YieldRepositionGrid",0.1f);
		}
		else
		{
			// A count of zero or less removes every plate.
			if(plateList.Count > 0)
			{
				DestroyPlates(plateList.Count);
			}
			
			plateList.Clear();
		}


	}

	protected virtual void NextPage()
	{

	}

	protected virtual void PreviousPage()
	{

	}


	private void YieldRepositionGrid()
	{
		grid.Reposition();
	}

	private void CreatePlates(int itemCount)
	{
		for (int i = 0; i < itemCount; i++) {
			CreatePlate();
		}
	}
	
	private void CreatePlate()
	{
		GameObject newPlateObj = NGUITools.AddChild(grid.gameObject,platePrefab.gameObject);
		UIPlateBase newPlate = newPlateObj.GetComponent<UIPlateBase>();
		plateList.Add(newPlate);
	}
	
	private void DestroyPlates(int itemCount)
	{
		for (int i = 0; i < itemCount; i++) {
			DestroyPlate();
		}
	}

	private void DestroyPlate()
	{
		// Plates are removed from the front of the list, the oldest first.
		UnityEngine.Object.Destroy(plateList[0].gameObject);
		plateList.RemoveAt(0);
	}

	public virtual void SortAndUpdateInfo()
	{
	}
}
