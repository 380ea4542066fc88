/// <summary>
/// A music position, in samples, at which a burst fires.
/// </summary>
[System.Serializable]
public class SunburstTimeTick {
	public int samples;
}
