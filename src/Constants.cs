/// <summary>
/// Holds the game mode in one static, which Play.Load sets before activation.
/// </summary>
public class Constants
{
	public enum GAME_MODE { LEVELS, FREE }
	public static GAME_MODE GameMode;
}
