/// <summary>
/// The playing field as a grid of chips, 20 across and 30 down, centred on the origin; row 0 is at
/// the top.
/// </summary>
public static class Field
{
	const float CHIP_SIZE = 0.16f;
	const int COLUMNS = 20;
	const int ROWS = 30;

	public static float GetChipSize()
	{
		return CHIP_SIZE;
	}

	/// The world x of the left edge of column i.
	public static float ToWorldX(int i)
	{
		return -GetWorldWidth() / 2 + i * CHIP_SIZE;
	}

	/// The world y of the top edge of row j.
	public static float ToWorldY(int j)
	{
		return GetWorldHeight() / 2 - j * CHIP_SIZE;
	}

	public static float GetWorldWidth()
	{
		return COLUMNS * CHIP_SIZE;
	}

	public static float GetWorldHeight()
	{
		return ROWS * CHIP_SIZE;
	}
}
