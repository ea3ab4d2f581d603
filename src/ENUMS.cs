/// <summary>
/// Integer-backed enumerations for achievements, bosses and boss phases, chapters, menu and game
/// states, players, power-ups, sounds, upgrades, and leaderboard and toast options. Members without
/// an initializer count up from zero or from the previous value, so ACHIEV runs from SURESHOT = 0
/// to DEFEAT_B_MAX10UPGRADE = 20.
/// </summary>
public enum ACHIEV : int
{
	SURESHOT,
	TOOSOON,
	MONEYINDABANK,
	CLOSECALL,
	TLDP,
	DEFEAT_C1,
	DEFEAT_C2,
	DEFEAT_C3,
	DEFEAT_C4,
	
	DEFEAT_C_10TRIES_NODEATH,
	DEFEAT_C_13TRIES_NODEATH,
	DEFEAT_C_LESS4DEATH,
	DEFEAT_C_NODEATH,
	DEFEAT_C_NODEATH_80ACC,
	DEFEAT_C_ACC90,
	DEFEAT_C_MAX3UPGRADE,
	DEFEAT_C_MAX6UPGRADE,
	DEFEAT_C_MAX9UPGRADE,
	DEFEAT_B_LEVEL,
	DEFEAT_B_NOXTRALIVES,
	DEFEAT_B_MAX10UPGRADE
}
/// <summary>
/// Regular bosses fill 0 to 39 in blocks of ten per prefix (BLU 0–9, AIR 10–19, JUN 20–29, SPC
/// 30–39). The extra bosses start at 301 and keep the same prefix order in their tens digit: BLU
/// 30x, AIR 31x, JUN 32x and SPC 33x.
/// </summary>
public enum BOSS
{
	BLU_MOORISH = 0,
	BLU_DEADBONEZ = 1,
	BLU_GAMBALAZER = 2,
	BLU_SQUIZZO = 3,
	BLU_GHOSTIN = 4,
	BLU_STEVIL = 5,
	BLU_UJELLI = 6,
	BLU_NINJASHELL = 7,
	BLU_BLO_BROS = 8,
	BLU_CRABBLES = 9,
	
	AIR_BEEZEE = 10,
	AIR_PREYLINE = 11,
	AIR_THE_CLOUD = 12,
	AIR_DRAGONFLIRE = 13,
	AIR_BRUCE = 14,
	AIR_CHOCOBOSS = 15,
	AIR_LOOPAER = 16,
	AIR_ORLY = 17,
	AIR_SVALORS = 18,
	AIR_DRACARIS = 19,
	
	JUN_PACU = 20,
	JUN_SPITTER = 21,
	JUN_ARANA = 22,
	JUN_TERRORDAX = 23,
	JUN_RIBBETZ = 24,
	JUN_KHAA = 25,
	JUN_JHONNY = 26,
	JUN_GORDON = 27,
	JUN_RAPHAEL = 28,
	JUN_KIFUU = 29,
	
	SPC_MIMAS = 30,
	SPC_ZIGNAL = 31,
	SPC_LUNAFLUX = 32,
	SPC_UFOO = 33,
	SPC_PARADYSE = 34,
	SPC_ZODIAX = 35,
	SPC_HELIOZAPPER = 36,
	SPC_DETOO = 37,
	SPC_HYPERIN = 38,
	SPC_FENIKS = 39,
	
	BLU_TRIBONEZ = 301,
	BLU_THE_HALLOWED = 302,
	
	AIR_THE_STORM = 311,
	AIR_PREYBOX = 312,
	
	JUN_INSECTO = 321,
	
	SPC_OOFU = 331,
	SPC_SPARC = 332
}
public enum BOSSPHASE{
	P1 = 0,
	P2 = 1,
	P3 = 2
}
/// <summary>
/// MENU takes 0 here, so each chapter's value is one more than the PLAYER member with the same
/// prefix: BLU is 1 here and 0 in PLAYER.
/// </summary>
public enum CHAPTER : int
{
	MENU = 0,
	BLU = 1,
	AIR = 2,
	JUN = 3,
	SPC = 4
}
public enum GPGLeaderboardTimeScope : int {
	// Time range for the leaderboard.
	Unknown = -1,
	Today = 1,
	ThisWeek = 2,
	/// <summary>
	/// AllTime takes 3, following ThisWeek, and no member has the value 0.
	/// </summary>
	AllTime
}


public enum GPGToastPlacement : int
{
	// Where to display toasts.
	Top = 0,
	Bottom = 1,
	Center
}
public enum MENUSTATE2 : int
{
	INIT = 0,
	START = 1,
	MAIN = 2,
	LEVEL_INFO = 3,
	LOADING = 4,
	OPTIONS = 5,
	STATS = 6,
	GPG_POPUP = 7,
	CREDITS = 8
}
public enum PLAYER : int
{
	BLU,
	AIR,
	JUN,
	SPC
}
public enum POWERUP : int
{
	SIDEROCKETS,
	SLOWTIME,
	SONICBURST
}
public enum POWERUP_PHASE{
	P1, P2, P3, P4
}

public enum SOUND : int
{
	bground,
	bground_menu,
	boss_die,
	boss_newphase,
	player_hit,
	player_die,
	
	projectile_shoot,
	projectile_explode,

	coin,
	beep,
	beep2,
	counter,
	life,

	pu_slowtime,
	pu_sonicburst,
	pu_sonicburst_intro,
	pu_siderockets
}
public enum STATE : int
{
	INIT = 0,
	INTRO = 1, 
	UPGRADE = 2, 
	PLAY = 3,
	PAUSE = 4,
	FINISHEDWON = 5,
	FINISHEDLOST = 6,
	INSTRUCTIONS = 7
}
public enum UPGRADE : int
{
	DAMAGE = 0, 
	ROCKETS = 1, 
	ATKSPEED = 2, 
	LIFE = 3,
	COINS = 4
}
