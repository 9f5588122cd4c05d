/// <summary>
/// Static game-wide values: width and height of 1136 and 640, the current image and album indices,
/// picture-name prefixes, a first-entry flag, and the pause, pass and fail state codes.
/// </summary>
public class Settings
{
	public static int WIDTH = 1136;
	public static int HEIGHT = 640;

	public static int ImageIndex = 1;
	public static int AlbumIndex = 0;
	//图片名称前缀列表
	public static string[] PhotoPrefix = { "level_toys_10_", "level_animal_1_", "level_vehicals_9_", "level_vegetables_6_" };
	public static bool first_in = true;

	//----游戏状态
	public const int GAME_PAUSE = 0;
	public const int GAME_PASS = 1;
	public const int GAME_FAIL = 2;
}
