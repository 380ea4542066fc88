/*
 * Defines a line segment point and the component that turns those points into scene objects.
 * LinePoint stores start and end in the line's local space, plus the objects made for them. The
 * creating code sets the prototypes and connectionPoint, then calls
 * CreateGameObjectsBasedOnPoints, which adds a child object at each start and end and may add a
 * marker at the end. LevelLineRenderer then reads points, otherEndPoint and worldEndPoint to chain
 * lines together.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

[Serializable]
public class LinePoint : IEquatable<LinePoint>
{
	public int lineIndex;
	public Vector2 start;
	public Vector2 end;
	public GameObject _GameObjectEnd;
	public GameObject _GameObjectStart;
	public GameObject lineParent;

	/// <summary>
	/// Compares lineIndex and both vectors; the GameObject fields play no part, so a point rebuilt
	/// with the same data counts as equal.
	/// </summary>
	public bool Equals(LinePoint other)
	{
		return this.lineIndex == other.lineIndex && other.start == this.start && other.end == this.end;
	}

	/// <summary>
	/// Works only after CreateGameObjectsBasedOnPoints has assigned _GameObjectEnd.
	/// </summary>
	public Vector3 worldEndPoint
	{
		get
		{
			return this._GameObjectEnd.transform.position;
		}
	}


}

public class LineController : MonoBehaviour {
	public List<LinePoint> points;
	public GameObject pointPrototype;
	public GameObject coinPrototype;
	public GameObject finishPrototype;
	public GameObject wisselPrototype;
	public ConnectionPoint connectionPoint;
	public bool isFirst;
	public int index;

	public LinePoint otherEndPoint;
	
	void Start()
	{
	}

	public void CreateGameObjectsBasedOnPoints()
	{
		foreach (LinePoint linePoint in this.points)
		{
			linePoint.lineParent = this.gameObject;

			GameObject parentPointObject = new GameObject("End Point Object");
            parentPointObject.transform.parent = this.transform;
            // end is a Vector2, so the end object gets local z 0.
            parentPointObject.transform.localPosition = linePoint.end;
			
			// The marker kind is set by connectionPoint and is the same for every point on this
			// line; None creates no marker.
			if (connectionPoint != ConnectionPoint.None)
			{
				GameObject point = null;

				if (connectionPoint == ConnectionPoint.Point)
					point = this.pointPrototype;
				else if (connectionPoint == ConnectionPoint.Coin)
					point = this.coinPrototype;
				else if (connectionPoint == ConnectionPoint.Finish)
					point = this.finishPrototype;
				else if (connectionPoint == ConnectionPoint.Wissel)
					point = this.wisselPrototype;
				
				point = Instantiate(point) as GameObject;

                Vector3 pos = parentPointObject.transform.position;
                // Keeps the end point's world x and y but sets world z to -0.1.
                pos.z = -0.1f;
                point.transform.position = pos;
				point.transform.parent = parentPointObject.transform;

				// Links the marker back to its LinePoint.
				point.GetComponent<PointController>().forPoint = linePoint;
			}

			// Assigned whether or not a marker was made, so worldEndPoint works for every point.
			linePoint._GameObjectEnd = parentPointObject;
			parentPointObject = new GameObject("Start Point Object");
            parentPointObject.transform.parent = this.transform;
            parentPointObject.transform.localPosition = linePoint.start;

			linePoint._GameObjectStart = parentPointObject;
		}
	}

	public LinePoint RandomLinePoint()
	{
		// The integer Range excludes its upper bound, so the result is always a valid index; an
		// empty list throws.
		return this.points[UnityEngine.Random.Range(0, this.points.Count)];
	}
}
