// Stand-in for the NGUI UI library: UICenterOnClick, which centres a scroll view on the clicked item.
// Not the real library; the game only removes it, so it does nothing.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
}
