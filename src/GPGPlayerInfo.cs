/*
 * Data object holding a player's name, identifier and two avatar URLs.
 */
using Prime31;

public class GPGPlayerInfo : DTOBase
{
	public string avatarUrl;
	public string avatarUrlHiRes;
	public string name;
	public string playerId;
}
