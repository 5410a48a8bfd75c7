/// <summary>
/// A touch or mouse point on the screen, in pixels.
/// </summary>
public class Finger
{
	public float x;
	public float y;
}
