/// <summary>
/// The right bar of the cage; it turns open when the boss falls.
/// </summary>
public class RouyaRController : Token
{
}
