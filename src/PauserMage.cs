/// <summary>
/// The pauser of the mage, paused and resumed on its own.
/// </summary>
public class PauserMage : Pauser
{
	public static new void Pause()
	{
		Pause(typeof(PauserMage));
	}

	public static new void Resume()
	{
		Resume(typeof(PauserMage));
	}
}
