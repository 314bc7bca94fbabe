/*
 * Holds a window's mFree value (default -1), the MenuManager passed to Setup, and a protected dead
 * flag that IsDead reports.
 */
using UnityEngine;
// Newtonsoft.Json
using Newtonsoft.Json;

using Ionic;
using Ionic.Zip;



public class WindowBaseScript : MonoBehaviour
{
    [SerializeField]
    public int mFree = -1;

	public MenuManager mMenuManagerScript;

    protected bool mbDead;


	// Use this for initialization
	void Start()
    {
	}

    void Awake()
    {
	}

	void Update()
    {
    }

    public void Setup(MenuManager mgrScr)
    {
		mMenuManagerScript = mgrScr;
	}

    public bool IsDead()
    {
        return mbDead;
    }
}
