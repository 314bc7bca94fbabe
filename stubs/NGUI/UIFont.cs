// Stand-in for the NGUI UI library: UIFont, a bitmap font. Not the real library; the art is absent, so it is blank.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
