// Kinds of cell in the profile's lists.
public enum ProfileCellType
{
	PLAYER = 0,
	INFO,
}
