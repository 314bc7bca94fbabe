using UnityEngine;

// マス情報
// One cell of a challenge map: its sprite, its kind and its position in the JSON list of that kind
// (normal, challenge, boss or lock).
public class GRIDINFO
{
	public UISprite		spr;
	public eGRIDTYPE	type;
	public int			index;
}
