/// <summary>
/// A layer of map chips; the road has none, so the cursor is never blocked by one.
/// </summary>
public class Layer2D
{
}
