/// <summary>
/// Result code the game server puts first in a reply (one byte). Anything other than kSuccess
/// leaves the user data as it was.
/// </summary>
public enum ErrRetCode
{
	kSuccess = 0,
	/// <summary>The client's data timestamp is not the server's: the data was saved elsewhere.</summary>
	kErrTimeStamp = 1,
	/// <summary>The server could not save the change (nothing to level up, nothing to claim, unknown pack).</summary>
	kErrQuerySave = 2,
	/// <summary>Not enough coins or cash for the request.</summary>
	kErrPriceSmall = 3,
}
