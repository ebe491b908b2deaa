/*
 * Holds one PositionStrip per reel, each keeping "point" objects under a child "strip" object that
 * WorldToScreenSpaceAnchor places from source transforms. Lookups by reel and row return these
 * points, and after a full-screen notification outside full-screen view, while reels are idle,
 * every strip re-anchors its points.
 */
using UnityEngine;
using System.Collections.Generic;


public class SymbolPositions2D : MonoBehaviour
{
	private static SymbolPositions2D instance = null;
	
	public List<PositionStrip> mReels = new List<PositionStrip>();
	
	public Transform GetSymbolPosition(int x, int y)
	{
		if (x> mReels.Count-1)
		{
			Debug.LogError("mReels.Count (" + mReels.Count + ") is < " + x );
			//reel isnt present?
		} else
		{
			// Row y reads strip entry y+1, so (2, 0) returns reel 2's second point.
			Transform ret = mReels[x].GetSymbolPosition(y+1);
				if (ret == null)
				{
					Debug.LogError("Could not find 2D Symbol Position for " + x + ", " + y);
				}
				else
				{
					return ret.transform;
				}
		}
		
		return null;
	}

	public Transform GetPosition(int reel, int pos)
	{
		if (reel < mReels.Count && reel >= 0)
		{
			// Unlike GetSymbolPosition, pos is used as is, without the +1 offset.
			return mReels[reel].GetPosition(pos);
		}
		return null;

	}

	public static SymbolPositions2D Instance
	{
	    get
	    {
			if (instance == null)
			{
		        instance = FindObjectOfType(typeof (SymbolPositions2D)) as SymbolPositions2D;
			}
	        return instance;
	    }
	}
	
	public PositionStrip CreateStrip()
	{
		// Add uses the strip's parent, so it is set here to the new "strip" child before the strip
		// is handed out.
		PositionStrip tmp = new PositionStrip();
		mReels.Add(tmp);
		
		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "strip";
		tmp.parent = go.transform;
		return tmp;
	}
	
	public void RepositionStrips()
	{
		for (int i = 0; i < mReels.Count; i++)
		{
			mReels[i].Reposition();
		}
	}
	
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenComplete");
	}
	
	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnFullScreenComplete");
	}
	
	private void OnFullScreenComplete(Notification n)
	{
		if (!FullScreenManager.isFullScreenView)
		{
			// Repositioning is skipped mid-spin, so strips keep their positions until a later
			// notification arrives while idle.
			if (ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Idle)
			{
				return;
			}
			RepositionStrips();
		}
	}
	
	public class PositionStrip
	{
		public Transform parent;
		
		/// <summary>
		/// symbolPositions, points and anchors stay index-aligned: Add appends to all three, and
		/// Remove and Clear update them together.
		/// </summary>
		List<Transform> symbolPositions = new List<Transform>();
		List<Transform> points = new List<Transform>();
		List<WorldToScreenSpaceAnchor> anchors = new List<WorldToScreenSpaceAnchor>();
		
		public Transform CreateTemplateObject(GameObject parent, Vector3 pos)
		{
			GameObject go = NGUITools.AddChild(parent);
			go.name = "template_point";
			go.transform.position = pos;
			
			return go.transform;
		}
		
		public void Add(Transform t, Camera cam = null)
		{
			symbolPositions.Add(t);
			GameObject go = NGUITools.AddChild(parent.gameObject);
			go.name = "point";
			WorldToScreenSpaceAnchor tmpAnchor = go.AddComponent<WorldToScreenSpaceAnchor>();
			tmpAnchor.anchorTo = t;
			tmpAnchor.doOnce=true;
            if (cam)
            {
                tmpAnchor.worldCamera = cam;
            }
			
			points.Add(go.transform);
			anchors.Add(tmpAnchor);
			go.transform.localPosition = t.localPosition;
		}
		
		public void Remove(Transform t)
		{
			// Precondition: t must have been added, otherwise IndexOf returns -1 and points[-1]
			// throws.
			int index = symbolPositions.IndexOf(t);
			symbolPositions.Remove(t);
			
			Transform p = points[index];
			
			points.RemoveAt(index);
			anchors.Remove( anchors[index] );
			GameObject.Destroy(p.gameObject);
		}
		
		public void Clear()
		{
			for (int i = 0; i < points.Count; i++)
			{
				GameObject.Destroy(points[i].gameObject);
			}
			symbolPositions.Clear();
			points.Clear();
			anchors.Clear();
		}
		
		public void Reposition()
		{
			for (int i = 0; i < symbolPositions.Count; i++)
			{
				anchors[i].Anchor();
			}
		}
		
		/// <summary>
		/// Both getters return the created point objects, not the source transforms passed to Add.
		/// </summary>
		public Transform GetSymbolPosition(int index)
		{	
			return points[index];
		}

		public Transform GetPosition(int index)
		{	
			return points[index];
		}
	}
}
