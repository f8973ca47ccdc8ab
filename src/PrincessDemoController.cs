/// <summary>
/// The princess of the opening demo; GameMgr shows and hides her.
/// </summary>
public class PrincessDemoController : Token
{
}
