// Stand-in for the NGUI UI library: UIButtonColor, the colours a button takes when hovered, pressed or
// disabled. Not the real library; the colours are kept, nothing is drawn.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;
}
