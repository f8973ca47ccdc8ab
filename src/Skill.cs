/// <summary>
/// Skill status as saved in SaveData.*Status. A skill that has never been used holds 0, so a skill
/// unlocked in the skill window gets its battle button at once.
/// </summary>
public enum Skill
{
	Locked = 0,
}
