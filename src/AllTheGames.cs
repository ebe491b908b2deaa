/// <summary>
/// The games whose app prefab can be bootstrapped in the editor, by path name.
/// </summary>
public enum AllTheGames
{
	Classic,
}
