/// <summary>
/// A chip of an enemy's path.
/// </summary>
public class Vec2D
{
}
