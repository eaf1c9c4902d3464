/// <summary>
/// Types shared across the game: two callback delegates that take a file name and a success flag,
/// and enums for game state, products, music and sounds.
/// </summary>
internal class EmptyMarker
{
}

public delegate void DownloadCallback(string file, bool success);

public delegate void LoadCallback(string file, bool success);

public enum EGameState
{
	Invalid = 0,
	Loading = 1,
	Title = 2,
	Ingame = 3,
	LevelEnd = 4,
	Shop = 5,
	DramemexGames = 6,
}

public enum EIAPProducts
{
	Invalid = -1,
	NoAds = 0,
	Noof = 1,
}

public enum EMusic
{
	None = 0,
	TitleMusic = 1,
	IngameMusic = 2,
	StartupMusic = 3,
}

public enum ESound
{
	Click = 0,
	CollectToken = 1,
	Noof = 2,
}
