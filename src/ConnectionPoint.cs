/// <summary>
/// What sits at a line's end; levels store it as an int, the point prefab is Normal.
/// </summary>
public enum ConnectionPoint {
	None,
	Point,
	Coin,
	Finish,
	Wissel,
	Normal
}
