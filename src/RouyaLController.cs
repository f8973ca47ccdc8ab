/// <summary>
/// The left bar of the cage; it turns open when the boss falls.
/// </summary>
public class RouyaLController : Token
{
}
