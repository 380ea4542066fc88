/// <summary>
/// Names two states, Hidden and Shown, with values 0 and 1.
/// </summary>
public enum TopBarControllerStatus {
	Hidden,
	Shown
}
