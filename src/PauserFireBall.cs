/// <summary>
/// The pauser of the mage's fireballs, paused and resumed on their own.
/// </summary>
public class PauserFireBall : Pauser
{
	public static new void Pause()
	{
		Pause(typeof(PauserFireBall));
	}

	public static new void Resume()
	{
		Resume(typeof(PauserFireBall));
	}
}
