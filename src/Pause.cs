/*
 * Runs the in-game pause menu and its command-list screen through a two-level state machine held
 * in mRNo, where index 0 picks the screen and index 1 picks the step within it. Update dispatches
 * each frame to PauseMenu or CmdList, and each of those builds its UI on INIT, waits for input on
 * MOVE and tears down on TERM. Button callbacks and the Escape key only write new state values, so
 * the real work happens on the following Update. The pause flag itself lives in SysManager:
 * OnPausePress sets it and DestroyPause clears it. The command list is drawn from sSkillDataTbl,
 * picked by player 0's character id, with each row's codes turned into icon sprites by
 * MakeCmdList.
 */
using System;
using UnityEngine;

/// <summary>
/// Sits on the same GameObject as the pause button sprite, since Start fetches that UISprite with
/// GetComponent on this object. It owns both the pause UI instance and the command-list instance it
/// creates, and it destroys both itself. No other code is needed to drive it beyond calling
/// OnPausePress, because its own Update and OnApplicationPause advance everything else.
/// </summary>
public class Pause : MonoBehaviour
{
	/// <summary>
	/// Holds two kinds of value in one enum. PAUSE and CMDLIST name the screen stored in mRNo[0],
	/// while INIT, MOVE and TERM name the step stored in mRNo[1]. INIT is also used in mRNo[0] as
	/// the idle value. The calls to SetRNo in this class only ever put INIT, PAUSE or CMDLIST into
	/// mRNo[0], so Update's switch has no case for MOVE or TERM there.
	/// </summary>
	private enum eRNO: int { INIT, MOVE, TERM, PAUSE, CMDLIST };
	/// <summary>
	/// Two-entry state pair allocated in Awake. [0] selects which screen Update runs, and [1]
	/// selects the step inside that screen. Both entries start as INIT because a new enum array is
	/// zero-filled and INIT is the first member, so the component sits idle until OnPausePress
	/// moves it to PAUSE/INIT.
	/// </summary>
	private eRNO[] mRNo;

	/// <summary>
	/// The button sprite on this object. Update rewrites its enabled flag on every frame, so
	/// whether it shows depends only on SysManager's state at that moment.
	/// </summary>
	private UISprite mPauseButton;
	/// <summary>
	/// Instance of the Game/Prefabs/PauseUI prefab, created in PauseMenu's INIT step and destroyed
	/// in DestroyPause. CmdList looks up its "frame" child both when it opens the list and when it
	/// closes it, so the command list can only run while this instance exists.
	/// </summary>
	private GameObject mPauseUI;
	/// <summary>
	/// Instance of the Game/Prefabs/CmdListUI prefab, added under the pause frame when CmdList
	/// starts and destroyed and nulled in CmdList's TERM step. Because it is parented under
	/// mPauseUI, it lives inside the pause menu's hierarchy for as long as it exists.
	/// </summary>
	private GameObject mCmdListUI;

	/// <summary>
	/// Bitmap font taken from the Common/Prefabs/FontAscii prefab in Start. It is assigned to every
	/// label that MakeCmdList creates, so Start has to run before the command list is ever built.
	/// </summary>
	private UIFont mAsc;

	/// <summary>
	/// Describes one row of the command list: a display name and an ordered list of input codes.
	/// MakeCmdList draws the name as a label and each code as a 56-unit icon. Codes 1–4 map to
	/// single icons, 5–8 and 10–13 map to two arrow sprites at four rotations, and 14–17 map to
	/// button icons. Any other value, including 9, gets a sprite with an empty name.
	/// </summary>
	public struct SKILL_DATA_TBL
	{
		/// <summary>
		/// Label text for the row. Rows built with string.Empty still produce a label, just with no
		/// text, and they keep the label's 32-unit vertical gap. Their command icons are still
		/// drawn beneath it.
		/// </summary>
		public string	mName;
		/// <summary>
		/// Codes drawn left to right, nine per line before wrapping. Because int[] is a reference
		/// type, the constructor stores the caller's array itself, so every copy of the struct
		/// shares the same array.
		/// </summary>
		public int[]	mCommand;

		/// <summary>
		/// Stores both arguments unchanged. Nothing checks for a null name or a null or empty
		/// command array. MakeCmdList reads mCommand.Length, so a null array would throw there. An
		/// empty array would draw a label and then move on by the 76-unit row gap with no icons.
		/// </summary>
		public SKILL_DATA_TBL(string Name, int[] Command)
		{
			mName	 = Name;
			mCommand = Command;
		}
	}
	/// <summary>
	/// Per-character command tables. The outer index is player 0's miPlID cast to int, and each
	/// inner array lists the rows in display order. MakeCmdList indexes it with no range check, so
	/// an id at or beyond the outer length throws IndexOutOfRangeException. Several outer entries
	/// hold only unnamed rows that share one command set. As an example of a code sequence, {10,
	/// 14} becomes a move_comand0 arrow rotated -90 degrees followed by the attackbutton icon. The
	/// field is public, static and writable, so any code can replace a table or row.
	/// </summary>
	public static SKILL_DATA_TBL[][] sSkillDataTbl = new SKILL_DATA_TBL[][] 
	{
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Helios Attack"				,new int[]{10, 14}),
			new SKILL_DATA_TBL("BIMA Back Knuckle"			,new int[]{5 , 14}),
			new SKILL_DATA_TBL("BIMA Rolling Kick "			,new int[]{8 , 15}),
			new SKILL_DATA_TBL("BIMA Step Kick"				,new int[]{10, 15}),
			new SKILL_DATA_TBL("Garuda Burning Upper"		,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Garuda Knuckle"				,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("BIMA Moving Slash"			,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Garuda Fire"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("BIMA Explosion"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("BIMA Breaker"				,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Garuda Burning Breaker"		,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL("Counter(Middle)"			,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"				,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"					,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"					,new int[]{10, 16}),
			new SKILL_DATA_TBL("Garuda Flaming Slash"		,new int[]{17}),
			new SKILL_DATA_TBL("BIMA Red Fire"				,new int[]{10, 17}),
			new SKILL_DATA_TBL("Garuda Inferno Crusher"		,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL("combination 1"				,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"				,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"				,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL("combination 4"				,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL("combination 5"				,new int[]{1 , 14, 14, 8 , 15, 15}),
			new SKILL_DATA_TBL("combination 6"				,new int[]{1 , 14, 14, 8 , 14, 15}),
			new SKILL_DATA_TBL("combination 7"				,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		}, 
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("BIMA Step Kick"				,new int[]{10, 15}),
			new SKILL_DATA_TBL("Tornado Spin Kick"			,new int[]{7, 15}),
			new SKILL_DATA_TBL("Stand Spin Kick"			,new int[]{8, 15}),
			new SKILL_DATA_TBL("Garuda Spin "				,new int[]{3, 16}),
			new SKILL_DATA_TBL("Garuda Blaster"				,new int[]{4, 14}),
			new SKILL_DATA_TBL("Garuda Crush Kick"			,new int[]{4, 15}),
			new SKILL_DATA_TBL("Ground Storm Punch"			,new int[]{5, 14}),
			new SKILL_DATA_TBL("Jumping Double Kick"		,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Storm Explosion"			,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Face Crush Kick"			,new int[]{8, 10, 15}),
			new SKILL_DATA_TBL("BIMA Tornado Rush"			,new int[]{10, 8, 15}),
			new SKILL_DATA_TBL("Garuda Hurricane"			,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("BIMA Break Chop"			,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Garuda Hurricane Breaker"	,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"			,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"				,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"					,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"					,new int[]{10, 16}),
			new SKILL_DATA_TBL("Garuda Hurricane Blaster"	,new int[]{17}),
			new SKILL_DATA_TBL("Garuda Tornado Crusher"		,new int[]{4 , 17}),
			new SKILL_DATA_TBL("Storm Crusher"				,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"				,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"				,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"				,new int[]{1 , 14, 14, 15, 7, 15, 15}),
			new SKILL_DATA_TBL("combination 4"				,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL("combination 5"				,new int[]{1 , 14, 14, 15, 15, 15}),
			new SKILL_DATA_TBL("combination 6"				,new int[]{1 , 14, 14, 10, 15, 15}),
			new SKILL_DATA_TBL("combination 7"				,new int[]{1 , 14, 14, 15, 8 , 15, 14, 15, 15, 15, 15, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("BIMA Impact"				,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Earth Knuckle"				,new int[]{5 , 14}),
			new SKILL_DATA_TBL("Heavy Slash"				,new int[]{10, 14}),
			new SKILL_DATA_TBL("Earth Elbow"				,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Rising Axe"					,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Earth Cleave"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Crescent Axe"				,new int[]{8 , 8 , 14}),
			new SKILL_DATA_TBL("Earth Divid"				,new int[]{7 , 7 , 15}),
			new SKILL_DATA_TBL("Gravity Blade"				,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("BIMA Infinity Strike"		,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Garuda Wave"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Earth Breaker"				,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Earth Strong Breaker"		,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"			,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"				,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"					,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"					,new int[]{10, 16}),
			new SKILL_DATA_TBL("Garuda Ground Breaker"		,new int[]{17}),
			new SKILL_DATA_TBL("Earth Eruption"				,new int[]{8, 17}),
			new SKILL_DATA_TBL("combination 1"				,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"				,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"				,new int[]{1 , 14, 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 4"				,new int[]{1 , 14, 14, 14, 15, 14}),
			new SKILL_DATA_TBL("combination 5"				,new int[]{10 , 14, 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 6"				,new int[]{10 , 14, 14, 14, 14, 15}),
			new SKILL_DATA_TBL("combination 7"				,new int[]{10, 14, 14, 14, 14, 8, 14, 14, 14, 15, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[] 
		{
			new SKILL_DATA_TBL("Taranis Smash "					,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Double Straight"				,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Azazel Spin Kick"				,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Front flip Kick"				,new int[]{5 , 15}),
			new SKILL_DATA_TBL("Dark Roll "						,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Taranis Ground Breaker"			,new int[]{3 , 6 , 14}),
			new SKILL_DATA_TBL("Taranis Rising Shot"			,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Dark Raising Cannon"			,new int[]{7 , 7 , 15}),
			new SKILL_DATA_TBL("Dark Punisher"					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Taranis Slugger"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Dark Shoot"						,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Dark Breaker"					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Dark Strong Breaker"			,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("Dark Meteo "					,new int[]{17}),
			new SKILL_DATA_TBL("Taranis Break Thunder"			,new int[]{10, 17}),
			new SKILL_DATA_TBL("Garuda Crescent Crusher"		,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{10, 14, 14, 14, 14, 7, 14}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{1 , 14, 14, 7 , 15}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{1 , 14, 14, 15, 8 , 15, 15}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{1 , 14, 14, 15, 8 , 15, 14}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{2 , 15, 15, 15, 15, 14, 14, 14, 14, 7, 14, 14})
		},
		new SKILL_DATA_TBL[] 
		{
			new SKILL_DATA_TBL("Iron Blow "						,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Power Knuckle "					,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Strong Upper"					,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Iron Cannon Kick "				,new int[]{10, 15}),
			new SKILL_DATA_TBL("Iron Axe "						,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Blaster Bomber "				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Jumping Stone Head "			,new int[]{8 , 8 , 14}),
			new SKILL_DATA_TBL("Air Moving Kick"				,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Iron Drop Kick"					,new int[]{8 , 8 , 15}),
			new SKILL_DATA_TBL("Iron Spin Blow "				,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Iron Blaster Magnum"			,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Strong Dash Kick"				,new int[]{7 , 7 , 15}),
			new SKILL_DATA_TBL("Blast Crusher "					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Blast Crusher Meteo "			,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("Iron Punch"						,new int[]{10, 17}),
			new SKILL_DATA_TBL("Iron Blaster Magnum"			,new int[]{17}),
			new SKILL_DATA_TBL("Iron Blaster Meteo "			,new int[]{8, 17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{1 , 14, 14, 14, 14, 10, 14}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{2 , 15, 15, 15}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{10, 14, 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{10, 14, 14, 10, 14, 7, 15, 15}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{1 , 14, 14, 14, 14, 15, 15, 15, 15, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty						,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty						,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty						,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[] 
		{
			new SKILL_DATA_TBL("Harimau Right Cutter"				,new int[]{ 8, 14}),
			new SKILL_DATA_TBL("Harimau Over Claw"					,new int[]{ 7, 14}),
			new SKILL_DATA_TBL("Harimau Triple Cutter"				,new int[]{ 5, 14}),
			new SKILL_DATA_TBL("Harimau Left Cutter"				,new int[]{10, 14}),
			new SKILL_DATA_TBL("Torga Step Kick"					,new int[]{10, 15}),
			new SKILL_DATA_TBL("Forward Roll Kick"					,new int[]{ 7, 15}),
			new SKILL_DATA_TBL("Harimau Spike"						,new int[]{ 5, 15}),
			new SKILL_DATA_TBL("Harimau Jumping Claw"				,new int[]{10, 8, 14}),
			new SKILL_DATA_TBL("Jumping Double Knee"				,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Harimau Claw Smash"					,new int[]{ 8, 8, 14}),
			new SKILL_DATA_TBL("Harimau Dash Claw"					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Atlas Thunder Shot"					,new int[]{ 8, 10, 14}),
			new SKILL_DATA_TBL("Harimau Guard Crash"				,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Harimau Big Crash"					,new int[]{ 8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{ 8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{ 5, 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Harimau Rolling Thunder"			,new int[]{17}),
			new SKILL_DATA_TBL("Harimau Lightning Strike"			,new int[]{10, 17}),
			new SKILL_DATA_TBL("Harimau Thunder Blitz"				,new int[]{ 8, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{ 1, 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{ 1, 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{ 10, 14, 14, 14, 14, 10, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{ 2, 15, 15, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{ 1, 14, 14, 14, 10, 15, 15}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{ 1, 14, 14, 14, 5, 15, 15}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{ 1, 14, 14, 14, 14, 14, 14, 10, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Rolling Foot Kick"					,new int[]{10, 15}),
			new SKILL_DATA_TBL("Back Flip Kick"						,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Guillotine Kick"					,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Triple Spin Kick"					,new int[]{5 , 5 , 15}),
			new SKILL_DATA_TBL("Front Flip Kick"					,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Jumping Upper"						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Kranion Step Kick"					,new int[]{8 , 8 , 15}),
			new SKILL_DATA_TBL("Upper Combination"					,new int[]{10, 8 , 15}),
			new SKILL_DATA_TBL("Kranion Combination"				,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Kranion Break Fist"					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Kranion Strong Fist"				,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Kranion Finality Upper"				,new int[]{17}),
			new SKILL_DATA_TBL("Kranion Violence Attack"			,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 8, 15, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 15, 5, 15, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{1 , 15, 5, 15, 14}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{2 , 15, 10, 15, 15, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{2 , 15, 10, 15, 15, 5, 15}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 14, 14, 15, 15, 15, 15, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Rod Attack "						,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Back Flip Kick"						,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Guillotine Kick"					,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Triple Spin Kick"					,new int[]{5 , 5 , 15}),
			new SKILL_DATA_TBL("Front Flip Kick"					,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Jumping Upper"						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Straight Rod "						,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Kranion Rod Rush"					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Kranion Smash Rod "					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Head Splitter "						,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Strong Head Splitter"				,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Kranion Spark Attack "				,new int[]{17}),
			new SKILL_DATA_TBL("Kranion Violence Attack"			,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 15, 5, 15, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{1 , 15, 5, 15, 14}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{2 , 15, 10, 15, 15, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{2 , 15, 10, 15, 15, 5, 15}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 14, 15, 14, 14, 15, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Two Rods Attack"					,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Back Flip Kick"						,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Triple Spin Kick"					,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Front Flip Kick"					,new int[]{5 , 5 , 15}),
			new SKILL_DATA_TBL("Guillotine Kick"					,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Jumping Upper"						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Heartbreak Rods"					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Hurricane Rod"						,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Double Rod Combination"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Double Splitter"					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Strong Double Splitter"				,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Kranion Double Spark"				,new int[]{17}),
			new SKILL_DATA_TBL("Kranion Violence Attack"			,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 15, 5, 15, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{1 , 15, 5, 15, 14}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{2 , 15, 10, 15, 15, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{2 , 15, 10, 15, 15, 5, 15}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 14, 15, 14, 14, 15, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Straight Claw "						,new int[]{10, 14}),
			new SKILL_DATA_TBL("Chopping Scissors "					,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Angry Stamp"						,new int[]{5 , 15}),
			new SKILL_DATA_TBL("Low Drop Kick"						,new int[]{7 , 15}),
			new SKILL_DATA_TBL("BACHYURA Upper"						,new int[]{6 , 12, 14}),
			new SKILL_DATA_TBL("Dash Claw "							,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Lever Crush Scissors "				,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("BACHYURA Shoot"						,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("BACHYURA Bobble "					,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("Strong Scissors "					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Very Strong Scissors "				,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("BACHYURA Spark Shoot"				,new int[]{17}),
			new SKILL_DATA_TBL("BACHYURA Volcano"					,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 15, 15, 15, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{6 , 15, 14, 14}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{2 , 15, 15}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{6 , 14, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{1 , 14, 14, 14, 14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Straight Spear"						,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Step Heel Attack"					,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Swing Spear"						,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Low Spear"							,new int[]{5 , 14}),
			new SKILL_DATA_TBL("Rolling Bee Elbow "					,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Spear Upper "						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Back Step Spear "					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("AZELLOT Turn Spear "				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Bee Flying Strike"					,new int[]{8 , 8 , 14}),
			new SKILL_DATA_TBL("AZELLOT Step Thrust "				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Strong Turn Spear "					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Powerful Turn Spear "				,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Bee Stinger Edge"					,new int[]{17}),
			new SKILL_DATA_TBL("Bee Sonic Slash"					,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 14, 10, 14, 5, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 14, 14, 14, 10, 14, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{1 , 14, 14, 14, 10, 14, 10, 14}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{1 , 14, 14, 14, 10, 14, 8, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{2 , 14, 14, 14}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 14, 14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Crow Sword "						,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Crow Smash"							,new int[]{10, 14}),
			new SKILL_DATA_TBL("Crow Slide Kick "					,new int[]{5 , 15}),
			new SKILL_DATA_TBL("Face Crush Kick"					,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Spinning Crow Sword"				,new int[]{8 , 8, 14}),
			new SKILL_DATA_TBL("Step Crow Slash"					,new int[]{10 , 10, 14}),
			new SKILL_DATA_TBL("Dark Crow Upper "					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Crow Sword Rush "					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Crow Flip Kick"						,new int[]{5 , 5 , 15}),
			new SKILL_DATA_TBL("Dark Raising Canon"					,new int[]{7 , 7 , 15}),
			new SKILL_DATA_TBL("Crow Shoot "						,new int[]{3 , 7 , 14}),
			new SKILL_DATA_TBL("Crow Shoot"							,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Strong Crow Punch "					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Maximum Crow Punch"					,new int[]{8 , 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Darkness Fall Down "				,new int[]{3 , 17}),
			new SKILL_DATA_TBL("Crow Flying Attack"					,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 15, 10, 15}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{1 , 14, 14, 15, 5, 15}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{1 , 14, 14, 15, 7, 15}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{1 , 15, 15, 15, 15, 15}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 14, 14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("ZACROS Punch"						,new int[]{8 , 14}),
			new SKILL_DATA_TBL("ZACROS Crush Kick"					,new int[]{10, 15}),
			new SKILL_DATA_TBL("ZACROS Bottom Lance"				,new int[]{5 , 14}),
			new SKILL_DATA_TBL("ZACROS Lance"						,new int[]{10, 14}),
			new SKILL_DATA_TBL("Shaft Upper"						,new int[]{7 , 14}),
			new SKILL_DATA_TBL("ZACROS Lance Upper "				,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Illusion Move Away"					,new int[]{8 , 10, 15}),
			new SKILL_DATA_TBL("Illusion Move Behind"				,new int[]{10, 8 , 15}),
			new SKILL_DATA_TBL("Triple Lance"						,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("Moving Thrust "						,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("ZACROS Barrier"						,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Lance Combination"					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("ZACROS Break"						,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("ZACROS Strong Break"				,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Illusion Break"						,new int[]{17}),
			new SKILL_DATA_TBL("ZACROS Fury Dance"					,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 5, 14, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 14, 14, 10, 15, 14}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{1 , 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{10, 14, 14, 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{10, 14, 14, 14, 14, 10, 14, 15}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 10, 14, 14, 14, 14, 5, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Stomach Crusher "				,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Jumping Hip Attack"				,new int[]{10, 15}),
			new SKILL_DATA_TBL("Face Up Rush"					,new int[]{5 , 15}),
			new SKILL_DATA_TBL("ZOIK Lift"						,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Diving Head Attack "			,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("Strong Head butt"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("I am Hungry"					,new int[]{10, 8 , 15}),
			new SKILL_DATA_TBL("ZOIK Violence Attack"			,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("ZOIK Fire ball"					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("ZOIK Tire Attack"				,new int[]{8 , 10, 15}),
			new SKILL_DATA_TBL("ZOIK Crush Bite"				,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("ZOIK Strong Bite"				,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("I'm Done!!"						,new int[]{17}),
			new SKILL_DATA_TBL("ZOIK Super Crusher "			,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{1 , 15, 15, 15}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{1 , 15, 15, 14, 15}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{1 , 15, 15, 5, 14, 15}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{1 , 15, 15, 7, 14, 15}),
			new SKILL_DATA_TBL("combination 8"					,new int[]{1 , 15, 15, 14, 14, 15, 15, 15, 14, 14, 14})
		}, 
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Diving Heel Kick"					,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Comodo Tail Attack"					,new int[]{10, 14}),
			new SKILL_DATA_TBL("Comodo Crusher "					,new int[]{5 , 14}),
			new SKILL_DATA_TBL("Comodo Poison Fang"					,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Sweep Tail "						,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("Powerful Foot Press"				,new int[]{7 , 7 , 15}),
			new SKILL_DATA_TBL("Strong Shoulder"					,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Comodo Crazy Swing"					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Poison Puke"						,new int[]{8 , 10, 15}),
			new SKILL_DATA_TBL("Comodo Sparking Shot"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Proteus Fury Crasher"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Strong Smash"						,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Powerful Smash"						,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Proteus Sparking Crasher"			,new int[]{17}),
			new SKILL_DATA_TBL("Proteus Special Smash "				,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 14, 7, 14, 5, 14, 14}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{2 , 14, 14, 7 , 14, 5 , 14, 14}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{2 , 15, 15, 15, 14}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{6 , 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{2 , 14, 14, 14, 14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Jumping Elbow"					,new int[]{5 , 14}),
			new SKILL_DATA_TBL("Lesian Swing"					,new int[]{10, 14}),
			new SKILL_DATA_TBL("Lesian Back Swing "				,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Lesian Crasher"					,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Lesian Bomber"					,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Lesian Sweep Swing"				,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("Lesian Whip Spear"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("Lesian Upper Whip"				,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Lesian Warp Away "				,new int[]{8 , 10, 15}),
			new SKILL_DATA_TBL("Lesian Warp Behind"				,new int[]{10, 8 , 15}),
			new SKILL_DATA_TBL("Lesian Swing Rush"				,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Death Plant Poison"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Lesian Breaker"					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Lesian Strong Breaker"			,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("Ground Root Attack"				,new int[]{17}),
			new SKILL_DATA_TBL("Lesian Seed Attack "			,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{2 , 14, 14, 14, 7, 14}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{1 , 14, 14, 15, 15, 14, 15, 15, 14}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{5 , 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{2 , 15, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{1 , 15, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 8"					,new int[]{10, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Impact Left Hand"				,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Impact Right Hand"				,new int[]{10, 14}),
			new SKILL_DATA_TBL("GUIRO Kick"						,new int[]{10, 15}),
			new SKILL_DATA_TBL("GUIRO Upper Kick"				,new int[]{8 , 15}),
			new SKILL_DATA_TBL("GUIRO Knife Chop"				,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Rising Fist"					,new int[]{5 , 14}),
			new SKILL_DATA_TBL("Shoulder Attack"				,new int[]{8 , 8 , 14}),
			new SKILL_DATA_TBL("Low Shoulder Attack"			,new int[]{5 , 5 , 14}),
			new SKILL_DATA_TBL("Sword Fist"						,new int[]{8 , 10 , 14}),
			new SKILL_DATA_TBL("GUIRO Palm Strike"				,new int[]{10 , 10 , 14}),
			new SKILL_DATA_TBL("Jumping Impact Hand"			,new int[]{10 , 10, 15}),
			new SKILL_DATA_TBL("GUIRO Combination"				,new int[]{10 , 8 , 14}),
			new SKILL_DATA_TBL("GUIRO Break Hand"				,new int[]{10 , 10 , 16}),
			new SKILL_DATA_TBL("GUIRO Strong Hand"				,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("GUIRO Rolling Bullet"			,new int[]{10 , 17}),
			new SKILL_DATA_TBL("GUIRO Crash Wave"				,new int[]{17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{2 , 14, 14, 15, 14, 14}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{10 , 15 , 14, 14}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{8 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{2 , 14, 14, 15, 8, 14}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{1 , 14, 14, 14, 14, 15, 15, 14, 14, 14, 14})

		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Rolling Hammer"					,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Strike Hammer"					,new int[]{10, 15}),
			new SKILL_DATA_TBL("MAGNA Head-butt"				,new int[]{7 , 14}),
			new SKILL_DATA_TBL("MAGNA Rapid Blow"				,new int[]{10, 14}),
			new SKILL_DATA_TBL("Knocking Hammer"				,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Rising Uppercut"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Horn Attack"					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Smash Hammer"					,new int[]{8 , 10,  15}),
			new SKILL_DATA_TBL("MAGNA Force Rush"				,new int[]{10 , 10 , 14}),
			new SKILL_DATA_TBL("MAGNA Combination"				,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Throwing Hammer"				,new int[]{10 , 10 , 15}),
			new SKILL_DATA_TBL("MAGNA Hip Drop"					,new int[]{3 , 6 , 15}),
			new SKILL_DATA_TBL("Crash Hammer"					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Mighty Crash Hammer"			,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("MAGNA Gigant Hammer"			,new int[]{17}),
			new SKILL_DATA_TBL("MAGNA Combat Rush"				,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{1 , 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{1 , 14, 14, 15, 14, 15}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{1 , 15, 15, 15, 10, 15}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{1 , 15, 14, 15, 15, 14}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{10 , 15, 15, 15, 15, 10, 15}),
			new SKILL_DATA_TBL("combination 8"					,new int[]{1 , 14, 14, 14, 10, 14, 15, 14, 15, 15, 10, 15, 15})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Triple Blow"					,new int[]{10 , 14}),
			new SKILL_DATA_TBL("Double knuckle"					,new int[]{8 , 14}),
			new SKILL_DATA_TBL("Slash Sword"					,new int[]{10, 15}),
			new SKILL_DATA_TBL("Spinning Sword"					,new int[]{5, 15}),
			new SKILL_DATA_TBL("Guillotine Sword"				,new int[]{7 , 15}),
			new SKILL_DATA_TBL("Crash Claw"						,new int[]{5 , 14}),
			new SKILL_DATA_TBL("NERMEAN Hook"					,new int[]{7, 14}),
			new SKILL_DATA_TBL("Bomb Upper"						,new int[]{7, 7, 14}),
			new SKILL_DATA_TBL("Mirage Move"					,new int[]{8, 10, 14}),
			new SKILL_DATA_TBL("Mirage Move"					,new int[]{10, 8, 14}),
			new SKILL_DATA_TBL("NERMEAN Pierce Sword"			,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("NERMEAN Violence Piercer"		,new int[]{10, 8, 15}),
			new SKILL_DATA_TBL("Upper Sword"					,new int[]{8, 10, 15}),
			new SKILL_DATA_TBL("Break Sword"					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Strong Break Sword"				,new int[]{8, 8, 16}),
			new SKILL_DATA_TBL("Counter(Middle)"				,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"					,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"						,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"						,new int[]{10, 16}),
			new SKILL_DATA_TBL("Kings Roar"						,new int[]{17}),
			new SKILL_DATA_TBL("NERMEAN Blue Poison"			,new int[]{10, 17}),
			new SKILL_DATA_TBL("combination 1"					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"					,new int[]{1 , 14, 14, 14, 10, 15}),
			new SKILL_DATA_TBL("combination 4"					,new int[]{1 , 14, 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 5"					,new int[]{10 , 15, 15}),
			new SKILL_DATA_TBL("combination 6"					,new int[]{1 , 14, 14, 14, 14, 14, 14}),
			new SKILL_DATA_TBL("combination 7"					,new int[]{1 , 15, 15, 15, 15}),
			new SKILL_DATA_TBL("combination 8"					,new int[]{1 , 14, 14, 14, 14, 15, 15, 15, 15, 15, 15})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Spinning Back Knuckle"				,new int[]{8 , 14}),
			new SKILL_DATA_TBL("DRACONER Tornado Kick"				,new int[]{8 , 15}),
			new SKILL_DATA_TBL("Burst Upper"						,new int[]{7 , 14}),
			new SKILL_DATA_TBL("Power Hook"							,new int[]{10 , 14}),
			new SKILL_DATA_TBL("DRACONER Floating"					,new int[]{3 , 16}),
			new SKILL_DATA_TBL("Double Energy Ball"					,new int[]{4 , 14}),
			new SKILL_DATA_TBL("Diving Kick"						,new int[]{4 , 15}),
			new SKILL_DATA_TBL("DRACONER Air Rush"					,new int[]{3 , 10, 14}),
			new SKILL_DATA_TBL("Burst Impact"						,new int[]{7 , 7, 14}),
			new SKILL_DATA_TBL("DRACONER Combination Upper"			,new int[]{10, 8, 14}),
			new SKILL_DATA_TBL("Step in Sliding"					,new int[]{10 , 10, 15}),
			new SKILL_DATA_TBL("Draconic Teleport"					,new int[]{8 , 10 , 15}),
			new SKILL_DATA_TBL("Draconic Teleport"					,new int[]{10, 8 , 15}),
			new SKILL_DATA_TBL("Energy Ball"						,new int[]{8 , 10 , 14}),
			new SKILL_DATA_TBL("Break Upper"						,new int[]{10 , 10 , 16}),
			new SKILL_DATA_TBL("Strong Break Upper"					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL("Counter(Middle)"					,new int[]{8 , 16}),
			new SKILL_DATA_TBL("Counter(Low)"						,new int[]{5 , 16}),
			new SKILL_DATA_TBL("Throw 1"							,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"							,new int[]{10, 16}),
			new SKILL_DATA_TBL("Laser Beam"							,new int[]{17}),
			new SKILL_DATA_TBL("DRACONER Screw Crasher"				,new int[]{10 , 17}),
			new SKILL_DATA_TBL("Laser Beam Air"						,new int[]{4 , 17}),
			new SKILL_DATA_TBL("combination 1"						,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"						,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"						,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL("combination 4"						,new int[]{1 , 15, 15, 15, 15}),
			new SKILL_DATA_TBL("combination 5"						,new int[]{6 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL("combination 6"						,new int[]{1 , 14, 14, 15, 14}),
			new SKILL_DATA_TBL("combination 7"						,new int[]{1 , 14, 14, 14, 7, 14}),
			new SKILL_DATA_TBL("combination 8"						,new int[]{1 , 14, 14, 14, 15, 14, 14, 14, 15, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL("Helios Slash"				,new int[]{10, 14}),
			new SKILL_DATA_TBL("BIMA Back Knuckle"			,new int[]{5 , 14}),
			new SKILL_DATA_TBL("BIMA Rolling Kick "			,new int[]{8 , 15}),
			new SKILL_DATA_TBL("BIMA Step Kick"				,new int[]{10, 15}),
			new SKILL_DATA_TBL("Blazing Spin"				,new int[]{8 , 8 , 14}),
			new SKILL_DATA_TBL("Flaming Kick"				,new int[]{10, 10, 15}),
			new SKILL_DATA_TBL("Helios Raggar"				,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL("BIMA Moving Slash"			,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL("Garuda Fire"				,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL("Burning Knuckle"			,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL("Helios Burning Strike"		,new int[]{8 , 10, 15}),
			new SKILL_DATA_TBL("BIMA Breaker"				,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL("Garuda Burning Breaker"		,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL("Counter(Middle)"			,new int[]{8, 16}),
			new SKILL_DATA_TBL("Counter(Low)"				,new int[]{5, 16}),
			new SKILL_DATA_TBL("Throw 1"					,new int[]{16}),
			new SKILL_DATA_TBL("Throw 2"					,new int[]{10, 16}),
			new SKILL_DATA_TBL("Garuda Flaming Slash"		,new int[]{17}),
			new SKILL_DATA_TBL("BIMA Red Fire"				,new int[]{10, 17}),
			new SKILL_DATA_TBL("Garuda Inferno Crusher"		,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL("combination 1"				,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL("combination 2"				,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL("combination 3"				,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL("combination 4"				,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL("combination 5"				,new int[]{1 , 14, 14, 8 , 15 ,15}),
			new SKILL_DATA_TBL("combination 6"				,new int[]{1 , 14, 14, 8 , 14 ,15}),
			new SKILL_DATA_TBL("combination 7"				,new int[]{1 , 15, 14, 14, 10, 14 ,14, 14, 14, 14, 14, 15})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		},
		new SKILL_DATA_TBL[]
		{
			new SKILL_DATA_TBL(string.Empty					,new int[]{10 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{7 , 7 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 8 , 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{8 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{5 , 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 16}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{6 , 12, 17}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 15, 14, 14, 15, 14}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 15, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{1 , 14, 14, 8, 14, 15}),
			new SKILL_DATA_TBL(string.Empty					,new int[]{10, 14, 14, 14 ,14, 14, 14, 14, 14, 14, 14})
		}
	};

	/// <summary>
	/// Allocates the state pair. Unity runs Awake before Start and before the first Update, so
	/// Update never reads a null mRNo.
	/// </summary>
	private void Awake()
	{
		// Both entries default to INIT, which means the first Update only refreshes the button
		// sprite and runs nothing else.
		mRNo = new eRNO[2];
    }

	/// <summary>
	/// Caches the button sprite and the list font before the first frame. MakeCmdList depends on
	/// mAsc being set here.
	/// </summary>
	private void Start()
	{
		// Update dereferences this sprite on every frame, so the component needs a UISprite on its
		// own GameObject.
		mPauseButton = GetComponent<UISprite>();
		// Resources.Load returns null when the path does not resolve. GetComponent on that null
		// would then throw here at startup, not later when the list is built.
		mAsc         = Resources.Load<GameObject>("Common/Prefabs/FontAscii").GetComponent<UIFont>();
	}

	/// <summary>
	/// Runs every frame. It first updates the button's visibility and then advances whichever
	/// screen mRNo[0] names. Each screen method acts on only one step per call, so a close request
	/// made during a frame is handled on the next Update.
	/// </summary>
	private void Update()
	{
		// The button shows only while pausing is allowed and the game is not already paused. So it
		// disappears as soon as OnPausePress sets the pause flag, and it returns once DestroyPause
		// clears it. After OnTitleClick turns visibility off, it stays hidden.
		mPauseButton.enabled = SysManager.IsPauseVisible() && !SysManager.IsPause();
		// Dispatches on the screen index. Each branch reads mRNo[1] itself to decide which step to
		// run.
		switch (mRNo[0])
		{
		// Idle: nothing runs until OnPausePress sets PAUSE/INIT. A TERM written by OnClosePress
		// while idle is left as it is, and OnPausePress overwrites both entries later anyway.
		case eRNO.INIT:
			break;
		// Pause screen, covering creation, waiting and teardown.
		case eRNO.PAUSE:
			PauseMenu();
			break;
		// Command list, which is laid on top of the existing pause UI.
		case eRNO.CMDLIST:
			CmdList();
			break;
		}
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it comes
	/// back. Only the return case is handled here, and it opens the pause menu, so resuming the app
	/// lands on a paused game instead of live play.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		// Repeats the guard inside OnPausePress, so the call is skipped when pausing is disallowed
		// or the game is already paused.
		if (!pauseStatus && SysManager.IsPauseVisible() && !SysManager.IsPause())
		{
			// Takes the same path as tapping the pause button. The UI itself is built on the next
			// Update.
			OnPausePress();
		}
	}

	/// <summary>
	/// Steps the pause screen. INIT creates the PauseUI prefab and wires its buttons, MOVE only
	/// watches the Escape key, and TERM tears everything down. The buttons never act directly: each
	/// one only writes state that the next call here or in CmdList picks up.
	/// </summary>
	private void PauseMenu()
	{
		// mRNo[1] is the step inside the pause screen. CmdList's TERM step can also set it to MOVE
		// to return here without rebuilding the UI.
		switch (mRNo[1])
		{
		// Creation step. It runs once per opening of the menu.
		case eRNO.INIT:
			// The state moves to MOVE before the prefab is built, so the next frame waits for
			// input even if the lookups below throw, and INIT is never repeated for the same menu.
			mRNo[1] = eRNO.MOVE;
			// Instantiate on the loaded prefab returns an Object. The as cast gives null if it is
			// not a GameObject, and the Find on the next lines would then throw.
			mPauseUI = Instantiate(Resources.Load("Game/Prefabs/PauseUI")) as GameObject;
			{
				GameObject obj;
				UIButton button;
				UIEventTrigger trigger;
				
				// All buttons live under the "frame" child. CmdList later hides and shows its
				// "name", "continue", "command" and "title" children by the same names.
				obj = mPauseUI.transform.Find("frame").gameObject;
				
				// The close control uses a UIEventTrigger press event rather than a UIButton
				// click, so it fires on press. It stays visible while the command list is open,
				// and at that point it closes the list instead of the menu.
				trigger = obj.transform.Find("close").GetComponent<UIEventTrigger>();
				// EventDelegate binds the method by its name string. Renaming OnClosePress,
				// OnCommandClick or OnTitleClick therefore means updating these strings as well,
				// or the buttons stop responding.
				trigger.onPress.Add(new EventDelegate(this, "OnClosePress"));

				// Continue and close both route to OnClosePress, so they behave the same: mRNo[1]
				// becomes TERM and the menu closes on the next Update.
				button = obj.transform.Find("continue").GetComponent<UIButton>();
				button.onClick.Add(new EventDelegate(this, "OnClosePress"));
				
				// Opens the command list over this menu by switching the screen to CMDLIST/INIT.
				// mPauseUI stays alive underneath.
				button = obj.transform.Find("command").GetComponent<UIButton>();
				button.onClick.Add(new EventDelegate(this, "OnCommandClick"));
				
				// Leaves the game entirely through OnTitleClick. That call tears the menu down
				// itself instead of going through this method's TERM step.
				button = obj.transform.Find("title").GetComponent<UIButton>();
				button.onClick.Add(new EventDelegate(this, "OnTitleClick"));
			}
			SoundManager.CallSe("Se/System/sys_001_se");	//・メニュー使用・起動
			break;
		// Waiting step. Besides the buttons, it reacts only to Escape.
		case eRNO.MOVE:
			// The Escape check runs only on Android, where Unity reports the system back key as
			// KeyCode.Escape, and in the Windows editor. On other platforms the menu closes only
			// through its buttons.
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					// Same path as the close and continue buttons: this only sets TERM, and the
					// teardown runs on the next frame.
					OnClosePress();
				}
			}
			break;
		// Teardown step. DestroyPause resets both state entries to INIT, so this step runs once
		// and Update goes idle afterwards.
		case eRNO.TERM:
			// Clears SysManager's pause flag and destroys mPauseUI, including any command list
			// parented under it.
			DestroyPause();
			SoundManager.CallSe("Se/System/sys_004_se"); //・メニュー使用・終了
			break;
		}
	}

	/// <summary>
	/// Steps the command-list screen, which lives inside the pause UI. INIT hides the pause buttons
	/// and builds the list, MOVE watches Escape, and TERM removes the list and hands control back
	/// to the pause screen's MOVE step. It reads mPauseUI without a null check, and it is only
	/// entered through OnCommandClick, which the pause UI's command button calls.
	/// </summary>
	private void CmdList()
	{
		// Uses the same step index as PauseMenu. OnCommandClick sets it to INIT together with the
		// screen switch.
		switch (mRNo[1])
		{
		// Build step, run once each time the list is opened.
		case eRNO.INIT:
			// Moves to MOVE first so the list is built only once, even though this method is
			// called every frame.
			mRNo[1] = eRNO.MOVE;
			{
				GameObject obj;
				
				// The list is parented under the same "frame" object as the pause buttons, not
				// under mPauseUI's root.
				obj=mPauseUI.transform.Find("frame").gameObject;
				
				// Hides the name and the three pause buttons so they do not sit under the list.
				// The "close" trigger is not hidden, and because the screen is now CMDLIST, its
				// OnClosePress call ends the list rather than the menu.
				obj.transform.Find("name").gameObject.SetActive(false);
				obj.transform.Find("continue").gameObject.SetActive(false);
				obj.transform.Find("command").gameObject.SetActive(false);
				obj.transform.Find("title").gameObject.SetActive(false);
				
				// NGUITools.AddChild instantiates the prefab under the frame and gives it the
				// parent's layer. It therefore sits inside the pause UI and goes with it if
				// mPauseUI is destroyed.
				mCmdListUI = NGUITools.AddChild(obj,Resources.Load<GameObject>("Game/Prefabs/CmdListUI"));
				// Labels and icon sprites are added under the "clip" child of the list prefab,
				// which also holds the "atlas" template that MakeCmdList reads.
				obj = mCmdListUI.transform.Find("clip").gameObject;
				
				// Plays the same sound the pause menu plays when it opens.
				SoundManager.CallSe("Se/System/sys_001_se");//・メニュー使用・起動
				// Builds every row in this one frame. The number of rows and their height depend
				// on the player's table.
				MakeCmdList(obj);
			}
			break;
		// Waiting step. The list closes through the visible close trigger or through Escape.
		case eRNO.MOVE:
			// The same platform check as the pause screen: Android's back key or Escape in the
			// Windows editor.
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					// Because mRNo[0] is CMDLIST here, setting TERM closes only the list. A second
					// Escape afterwards closes the pause menu.
					OnClosePress();
				}
			}
			break;
		// Teardown back to the pause screen.
		case eRNO.TERM:
			// Goes straight to PAUSE/MOVE, skipping PauseMenu's INIT step. This reuses the
			// existing mPauseUI and avoids adding its button delegates a second time, which would
			// fire each callback twice per press.
			SetRNo(eRNO.PAUSE,eRNO.MOVE);
			// Unity defers the actual destruction to the end of the frame. Every label and sprite
			// MakeCmdList created is under this object and goes with it.
			Destroy(mCmdListUI);
			// Cleared so no stale reference to the destroyed list remains.
			mCmdListUI = null;
			{
				GameObject obj;
				
				// The same "frame" lookup as in INIT, so the same four children are shown again.
				obj = mPauseUI.transform.Find("frame").gameObject;
				
				// Restores exactly the four children hidden in INIT, which makes the pause menu
				// look as it did before the list opened.
				obj.transform.Find("name").gameObject.SetActive(true);
				obj.transform.Find("continue").gameObject.SetActive(true);
				obj.transform.Find("command").gameObject.SetActive(true);
				obj.transform.Find("title").gameObject.SetActive(true);
			}
			// Plays the same closing sound as the pause screen's TERM step.
			SoundManager.CallSe("Se/System/sys_004_se");	//・メニュー使用・終了
			break;
		}
	}

	/// <summary>
	/// Fills obj with one label and a run of icons per row of player 0's command table, stacking
	/// rows downward from y = 0. The icons come from the atlas of a template sprite named "atlas",
	/// which is then destroyed. Each row takes 32 units for its label, 60 units for each extra icon
	/// line and 76 units for its last icon line plus gap. For example, {10, 14} puts its label at y
	/// = 0, its icons centred at (-240, -60) and (-180, -60), and the next label at y = -108.
	/// </summary>
	private void MakeCmdList(GameObject obj)
	{
		UISprite spr;
		UILabel  Lbl;
		UIAtlas atlas;
		// The template sprite exists only to carry the atlas. Every icon added below uses that
		// atlas with a sprite name chosen from the command code.
		spr = obj.transform.Find("atlas").GetComponent<UISprite>();
		atlas = spr.atlas;
		// Removes the template so it does not appear in the list. The atlas reference taken above
		// stays usable afterwards.
		Destroy(spr.gameObject);
		spr = null;
		// Only player 0's character id is used. An id outside the outer table throws here before
		// any row is drawn.
		SKILL_DATA_TBL[] p = sSkillDataTbl[(int)SysManager.sPlayer[0].miPlID];
		// x is reset to the left margin for each label and each wrapped icon line. y only
		// decreases, so rows stack downward.
		float x;
		float y = 0.0f;
		// Rows are drawn in table order, which matches the order of the inner array in
		// sSkillDataTbl.
		for(int no = 0; no < p.Length; ++no)
		{
			// NGUITools.AddWidget adds a new UILabel child at depth 7.
			Lbl = NGUITools.AddWidget<UILabel>(obj,7);
			// ShrinkContent scales a long name down to fit the 580 × 32 box instead of wrapping or
			// overflowing it.
			Lbl.overflowMethod	= UILabel.Overflow.ShrinkContent;
			Lbl.bitmapFont		= mAsc;
			// With a top-left pivot, localPosition is the label's corner. x = -268 therefore lines
			// the label up with the left edge of the first icon below it.
			Lbl.pivot			= UIWidget.Pivot.TopLeft;
			Lbl.width			= 580;
			Lbl.height			= 32;
			Lbl.fontSize		= 32;
			Lbl.text			= p[no].mName;
			// Left margin shared by labels and icon lines. The wrap test below uses the matching
			// +268 bound.
			x = -268.0f;
			Lbl.transform.localPosition = new Vector3(x, y);
			// Moves below the 32-unit label before the first icon line is drawn.
			y -= 32.0f;
			{
				// imax caches the code count, and the wrap test uses it to spot the last icon.
				for (int i = 0, imax = p[no].mCommand.Length; i < imax; ++i)
				{
					string key;
					// Non-arrow icons keep a rotation of zero.
					float angle = 0.0f;
					// Maps each code to a sprite name and, for arrows, a rotation about Z. Codes
					// 5–8 and 10–13 share two arrow sprites turned to four angles each, which
					// gives eight distinct arrow icons from two sprites.
					switch(p[no].mCommand[i])
					{
					// Codes 1 to 4 map to one icon each with no rotation.
					case 1: key = "Close_comand";break;
					case 2: key = "Far_comand";break;
					case 3: key = "Jump_comand";break;
					case 4: key = "Fly_comand";break;
					
					// The first arrow group. move_comand1 is used for 5, 7, 11 and 13, and
					// move_comand0 for 6, 8, 10 and 12. Within each sprite the four codes differ
					// only by angle: -180, ±90 or 0.
					case 5:	key = "move_comand1";angle=-180.0f;break;
					case 6:	key = "move_comand0";angle=-180.0f;break;
					case 7:	key = "move_comand1";angle=-90.0f;break;
					case 8:	key = "move_comand0";angle=+90.0f;break;
					case 10:key = "move_comand0";angle=-90.0f;break;
					case 11:key = "move_comand1";angle=+90.0f;break;
					case 12:key = "move_comand0";angle=+0.0f;break;
					case 13:key = "move_comand1";angle=+0.0f;break;
					
					// Codes 14 to 17 map to button icons. Every row in the tables ends with one of
					// these.
					case 14:key = "attackbutton";break;
					case 15:key = "kickbutton";break;
					case 16:key = "exbutton";break;
					case 17:key = "spbutton";break;
					// Unlisted codes such as 9 still create a sprite, with an empty name, and
					// still take up a 60-unit slot.
					default :key = string.Empty;break;
					}
					// Adds a UISprite child that uses the template's atlas and the chosen sprite
					// name.
					spr = NGUITools.AddSprite(obj, atlas, key);
					// Icons are 56 units square. Together with the 60-unit step this leaves a
					// 4-unit gap between neighbours.
					spr.width = 56;
					spr.height = 56;
					// Adding half of 56 to x and subtracting it from y puts a centred icon's
					// top-left corner at (x, y). For x = -268 and y = -32 the centre is (-240,
					// -60).
					spr.transform.localPosition = new Vector3(x + 56.0f / 2.0f, y - 56.0f / 2.0f);
					// Only the arrow codes set a non-zero angle here.
					spr.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
					// Moves to the next slot. After k icons on a line, x is -268 + 60k.
					x += 60.0f;
					// Wraps once x reaches 268. Since -268 + 60k >= 268 first holds at k = 9, each
					// line takes nine icons. An 11-code row draws 9 icons, drops y by 60 and draws
					// the last 2. Skipping the wrap on the last icon means a row of exactly nine
					// codes gets no empty extra line.
					if(i < imax - 1 && x >= 268.0f)
					{
						// The new line starts at the same left margin as the label.
						x = -268.0f;
						// The 60-unit line step matches the horizontal step, so wrapped lines keep
						// the same 4-unit gap.
						y -= 60.0f;
					}
				}
			}
			// Drops past the 56-unit icon line plus a 20-unit gap. Starting a row at y = 0, an
			// 11-code row ends at 0 - 32 - 60 - 76 = -168, which is where the next label goes.
			y -= 76.0f;
		}
	}

	/// <summary>
	/// Closes the whole pause screen. It is reached from PauseMenu's TERM step and directly from
	/// OnTitleClick, which bypasses that step and its closing sound.
	/// </summary>
	private void DestroyPause()
	{
		// Clearing the pause flag lets Update's visibility check show the button again, as long as
		// pausing is still allowed.
		SysManager.SetPause(false);
		// Any command list parented under the frame is destroyed along with the pause UI.
		Destroy(mPauseUI);
		mPauseUI = null;
		// Returns both entries to INIT, so Update goes idle and the next OnPausePress builds a
		// fresh UI.
		SetRNo(eRNO.INIT,eRNO.INIT);
	}

	/// <summary>
	/// Public entry that opens the pause menu. OnApplicationPause calls it here, and outside
	/// callers can too. It only sets the pause flag and the state, and the UI is built on the next
	/// Update.
	/// </summary>
	public void OnPausePress()
	{
		// Rejects the call when pausing is disallowed or already active, so repeated presses or a
		// resume while paused cannot create a second PauseUI.
		if (!SysManager.IsPauseVisible() || SysManager.IsPause())
		{
			return;
		}
		// The flag is set before the UI exists, so Update hides the button on the same frame even
		// though the menu appears one frame later.
		SysManager.SetPause(true);
		// Starts the pause screen at its creation step.
		SetRNo(eRNO.PAUSE,eRNO.INIT);
	}

	/// <summary>
	/// Shared by the close trigger, the continue button and Escape. It only sets the step, so what
	/// closes depends on mRNo[0]: under PAUSE the whole menu goes, and under CMDLIST only the list
	/// goes and the menu comes back.
	/// </summary>
	public void OnClosePress()
	{
		mRNo[1] = eRNO.TERM;
	}

	/// <summary>
	/// Switches the screen to the command list, starting at its creation step. The pause UI stays
	/// alive and is reused when the list closes.
	/// </summary>
	public void OnCommandClick()
	{
		// Sets both entries together, which discards the pause screen's MOVE step without tearing
		// anything down.
		SetRNo(eRNO.CMDLIST,eRNO.INIT);
	}

	/// <summary>
	/// Leaves the game from the pause menu. Because DestroyPause is called directly, the closing
	/// sound from PauseMenu's TERM step is not played.
	/// </summary>
	public void OnTitleClick()
	{
		// Turning visibility off first keeps the button hidden after DestroyPause clears the pause
		// flag. It also makes OnPausePress and OnApplicationPause reject any later pause request.
		SysManager.SetPauseVisible(false);
		// Clears the pause flag, destroys the UI and returns this component to idle before the
		// game manager is told to end.
		DestroyPause();
		// Hands control to GameManager's own state machine, which is set to its TERM screen at
		// INIT step.
		GameManager.SetRNo(GameManager.eRNO.TERM,GameManager.eRNO.INIT);
	}

	/// <summary>
	/// Sets screen and step together. Every change of screen in this class goes through here, while
	/// a step-only change, as in OnClosePress, writes mRNo[1] directly.
	/// </summary>
	private void SetRNo(eRNO r0,eRNO r1)
	{
		mRNo[0] = r0;
		mRNo[1] = r1;
	}
}
