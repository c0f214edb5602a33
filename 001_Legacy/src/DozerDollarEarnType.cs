/// <summary>
/// How the player earned Dozer Dollars (premium currency), as DozerDollarManager records it; a
/// Debug grant counts only in a development build.
/// </summary>
public enum DozerDollarEarnType
{
	Debug,
	VideoAd,
	PuzzlePieceReward,
	SpinWheel
}
