/*
 * Data object for one leaderboard entry, with numeric rank, value and timestamp plus preformatted
 * text.
 */
using Prime31;

public class GPGScore : DTOBase
{
	public double rank;
	public double writeTimestamp;
	public string avatarUrl;
	public string avatarUrlHiRes;
	public string formattedRank;
	public double value;
	public string playerId;
	public string formattedScore;
	public string displayName;
}
