// Stand-in for the NGUI UI library: UIAtlas, a sprite sheet. Not the real library; the art is absent, so it is blank.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
