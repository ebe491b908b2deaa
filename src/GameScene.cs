// Older names of the game's scenes, as some scripts still compare the current scene with them.
public static class GameScene
{
	public const Game.GameScenes Menus = Game.GameScenes.mainMenu;
}
