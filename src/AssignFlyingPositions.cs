using UnityEngine;

/// <summary>
/// Resolves the named scene positions in from and to into a FlyToTarget path and/or a TweenPosition
/// on this object.
/// </summary>
public class AssignFlyingPositions : MonoBehaviour {

	public string from;
	public string to;

	FlyToTarget flyToTarget;
	TweenPosition tweenPos;

	Transform posFrom;
	Transform posTo;

	void OnEnable ()
	{
		if (flyToTarget == null)
		{
			flyToTarget = GetComponent<FlyToTarget>();
		}

		if (flyToTarget != null)
		{
			HandleFlyTo();
		}

		if (tweenPos == null)
		{
			tweenPos = GetComponent<TweenPosition>();
		}

		if (tweenPos != null)
		{
			HandleTweenPosition();
		}
	}

	void HandleFlyTo ()
	{
		if (flyToTarget == null)
		{
			flyToTarget = GetComponent<FlyToTarget>();
		}

		// The path needs at least two slots: index 0 is the start and index 1 is the end.
		if (flyToTarget.transformPath.Length < 2)
		{
			flyToTarget.transformPath = new Transform[2];
		}

		// Each endpoint is looked up once; if a name is not registered yet, the lookup is tried
		// again on the next enable.
		if (!string.IsNullOrEmpty(from) && posFrom == null)
		{
			Transform pos = TransformPositionManager.Instance.GetPosition(from);
			
			if (pos != null)
			{
				posFrom = pos;
				flyToTarget.transformPath[0] = posFrom;
			}
		}

		if (!string.IsNullOrEmpty(to) && posTo == null)
		{
			Transform pos = TransformPositionManager.Instance.GetPosition(to);
			
			if (pos != null)
			{
				posTo = pos;
				flyToTarget.transformPath[1] = posTo;
			}
		}
	}

	void HandleTweenPosition ()
	{
		if (!string.IsNullOrEmpty(from) && posFrom == null)
		{
			Transform pos = TransformPositionManager.Instance.GetPosition(from);
			
			if (pos != null)
			{
				posFrom = pos;
				// translate to local position manually, can't use transform.position to since the positions will 
				// be animated from the local position
				Vector3 localPos = transform.parent != null ? transform.parent.InverseTransformPoint(posFrom.position) : posFrom.position;
				// The object's current local z is kept, so only x and y are animated.
				tweenPos.from = new Vector3(localPos.x, localPos.y, transform.localPosition.z);
	
				transform.localPosition = tweenPos.from; // also need to move into position directly since tween won't play at this time

			}
		}

		if (!string.IsNullOrEmpty(to) && posTo == null)
		{
			Transform pos = TransformPositionManager.Instance.GetPosition(to);
			
			if (pos != null)
			{
				posTo = pos;
				// translate to local position manually, can't use transform.position to since the positions will 
				// be animated from the local position
				Vector3 localPos = transform.parent != null ? transform.parent.InverseTransformPoint(posTo.position) : posTo.position;
				tweenPos.to = new Vector3(localPos.x, localPos.y, transform.localPosition.z);
			}
		}

	}
}
