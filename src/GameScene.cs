// Other names of the game's scenes, which some scripts compare the current scene with.
public static class GameScene
{
	public const Game.GameScenes Menus = Game.GameScenes.mainMenu;
}
