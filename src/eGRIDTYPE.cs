// マスの種類
// The kind of a challenge-map cell, as the first number of each cell in the area JSON.
// ChallengeTools.mGridSpr is indexed by this value, so the order follows it.
public enum eGRIDTYPE
{
	STANDARD	= 0,
	CHALLENGE	= 1,
	BOSS		= 2,
	LOCK		= 3,
}
