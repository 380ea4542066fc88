/*
 * Links a point object to its line point and connection type.
 */
using UnityEngine;

public class PointController : MonoBehaviour {
    public LinePoint forPoint;
    public ConnectionPoint connectionPointType;
}
