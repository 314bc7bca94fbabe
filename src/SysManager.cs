/*
 * Holds the game's global state as static fields on one Unity component: the saved player record,
 * per-area challenge progress bitsets for the normal and event modes, item counts with pending add
 * and subtract deltas, life points with a recovery timer, and the current screen layer. Start adds
 * NetScript, LoadIndicator and IABScript components, resets everything with InitVar, then overlays
 * the local save through LoadVar; SaveVar writes the state back as hand-built JSON text from
 * MakeSaveVar under the key "system". The area progress getters and setters read sEvAreaData when
 * sGameSubMode is CHALLENGE_EVENT and sAreaData otherwise, so GetProgressAreaSub and
 * DeviceChangeChallengeRestoreSub switch that mode for their work and restore it afterwards. Each
 * frame Update replaces the active manager object whenever sRNo requests a new layer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class SysManager : MonoBehaviour
{
		/// <summary>
		/// ReleaseManager destroys whatever object is held here and sets this back to null, so the
		/// manager for the next layer is never alive at the same time as the previous one.
		/// </summary>
		public static GameObject		sManager			= null;

        public const string				csPLATFORM			= "google";
        public const string				csVERSION			= "1.1.0";
        /// <summary>
        /// Passed to EtcUtilScript.ChangeFPS in Awake.
        /// </summary>
        public const int				ciFPS				= 30;

        public const int				ciSINGLE_EM_MAX		= 8;
        /// <summary>
        /// Sizes both sAreaData and sEvAreaData; every area accessor returns 0 or does nothing for
        /// an area index at or above this.
        /// </summary>
        public const int				ciAREA_MAX			= 128;
        /// <summary>
        /// Stage bits per area: 256 bits are packed into 256 / 32 = 8 uint words in mStage and
        /// mClearStage.
        /// </summary>
        public const int				ciSTAGE_MAX			= 256;
        /// <summary>
        /// At most 32 EX bits, so one uint (mEx) holds an area's whole EX mask.
        /// </summary>
        public const int				ciEX_MAX			= 32;
        /// <summary>
        /// At most 32 boss bits, so mBoss and mClearBoss are single uint masks.
        /// </summary>
        public const int				ciBOSS_MAX			= 32;
        /// <summary>
        /// Maximum life points; InitVar starts the player at this value and the recovery code never
        /// raises life above it.
        /// </summary>
        public const int				ciACT_MAX			= 5;
        /// <summary>
        /// Upper bound for each entry in sItems and sAddItems; AddItems clamps to it.
        /// </summary>
        public const int				ciITEM_HAVE_MAX		= 65535;
        /// <summary>
        /// Player ID bit capacity: 128 / 32 = 4 uint words in sPlBit and sAddPlBit.
        /// </summary>
        public const int				ciPLIDWK_MAX		= 128;
        /// <summary>
        /// Win prize bit capacity: 128 / 32 = 4 uint words in sGetWinPrize.
        /// </summary>
        public const int				ciVSPRIZE_MAX		= 128;
        /// <summary>
        /// Number of friend-name slots per area in mLockFriends.
        /// </summary>
        public const int				ciUNLOCK_F_MAX		= 3;
        /// <summary>
        /// Minutes one life point takes to recover; AddCombo also uses it as the reset value for
        /// the combo timers.
        /// </summary>
        public const int				ciLIFE_TIME		    = 60;
        public const int				ciEVAREA_MAX		= 1;

        /// <summary>
        /// 1 | 2 | 4 | 8 | 16 | 32 = 63, so the mask covers TUTO_00 to TUTO_05 but not TUTO___
        /// (64). DeviceChangeChallengeRestore stores it in sTutoFlag.
        /// </summary>
        public const uint				TUTO_FINISH			= (uint)(eTUTO.TUTO_00 | eTUTO.TUTO_01 | eTUTO.TUTO_02 | eTUTO.TUTO_03 | eTUTO.TUTO_04 | eTUTO.TUTO_05);

        /// <summary>
        /// The parameter bits of a rule word (count, type or id), below its lowest eCRULE flag.
        /// </summary>
        public const uint				BIT_CONDITIONS		= (uint)eCRULE.HIT_____ - 1u;


		public static int				sGameTime			= 0;
		public static int				sGameTimeMax		= 0;

		/// <summary>
		/// Two entries, created in Awake and indexed by player number in AddCombo.
		/// </summary>
		public static PUIINFO[]			sPlayer				= null;

		public static eGAMEMODE			sGameMode			= 0;
		public static eGAMESUBMODE		sGameSubMode		= 0;
		public static MenuManager.eMENUUI		sUINo;
	    public static int               sButtonDisable      = 0;

		public static eRESULT			sResult				= 0;
		public static bool				sLoadFlag			= false;

		public static int				sResultHP			= 0;
		public static int				sResultPerfect		= 0;
		public static int				sResultTime			= 0;
        /// <summary>
        /// AddScore keeps this between 0 and 99,999,999.
        /// </summary>
        public static int                sScore              = 0;

		public static int				sStageNo			= 0;

		public static bool				sSingleNoLose		= false;

		public static short				sSingleIndex		= 0;
		public static short				sSingleRoot			= 0;
		public static short				sDiffIndex		    = 0;
		public static short				sDifficult			= 0;
	    public static short             miEmType            = 0;
		/// <summary>
		/// Two slots indexed by eRNO.BOOT (0) and eRNO.MOVE (1): slot 0 names the layer Update
		/// should run, and slot 1 equal to INIT (also 0) asks Update to rebuild that layer's
		/// manager. The initial { BOOT, INIT } therefore makes the first Update create the boot
		/// manager.
		/// </summary>
		public static eRNO[]			sRNo				= new eRNO[2]{ eRNO.BOOT, eRNO.INIT };
		/// <summary>
		/// Length is USE_MAX___ (3); Start zeroes every slot.
		/// </summary>
		public static short[]			sUseItem			= new short[(int)eUSEITEM.USE_MAX___]{ 0, 0, 0 };

        public static int              sChallengeAreaNo  = 0;
        public static int              sChallengeStageNo = 0;
        public static CHALLENGEINFO	   sChallengeInfo    = new CHALLENGEINFO();
		/// <summary>
		/// Array of structs, so InitChallengeExInfo resets each element in place.
		/// </summary>
		public static CHALLENGEEXINFO[]	sChallengeExInfo	= new CHALLENGEEXINFO[ciEX_MAX];

        public static List<ShopMode.SHOPINFO_NET>  mShopInfo = new List<ShopMode.SHOPINFO_NET>();

		public static uint				sOldArea			= 0u;
		public static uint				sOldBoss			= 0u;
		public static uint				sOldChEx			= 0u;

		public static string			sInfoURL;

		public static NetScript			sNet				= null;
		public static LoadIndicator		sLoadIndicator		= null;
		public static IABScript			sIAB				= null;

		public static bool				sConnectOK			= false;

        /// <summary>
        /// The event number last passed to CheckEventSaveData.
        /// </summary>
        public static int				sEvent				= 0;
		/// <summary>
		/// Packed progress value area * 1000 + stage, the same layout GetProgressArea produces.
		/// Start sets 1, which DeviceChangeChallengeRestoreSub reads as area 0, stage 1: stage 1
		/// opened and nothing cleared.
		/// </summary>
		public static uint				sAreaServer;
		/// <summary>
		/// Comma-separated list of whole EX masks, one per area index starting at 0; sBossServer
		/// and the event versions below use the same layout.
		/// </summary>
		public static string			sExServer;
		public static string			sBossServer;
        public static uint				sEvAreaServer;
        public static string			sEvExServer;
        public static string			sEvBossServer;

		public static EVENTLISTINFO[]	sEventListInfo		= null;
		public static EVENTMASSINFO		sEventMassInfo		= new EVENTMASSINFO();
		public static EVENTENEMYINFO	sEventEnemyInfo		= new EVENTENEMYINFO();
		public static EVENTITEMINFO		sEventItemInfo		= new EVENTITEMINFO();

		/// <summary>
		/// InitVar sets this to -1 before any save is loaded.
		/// </summary>
		public static int				sPersonID;
		public static string			sSecretID;
		public static int				sActPoint;
        /// <summary>
        /// Moment at which life is back to full; each missing point is one ciLIFE_TIME (60 minutes)
        /// earlier, which is how LifeRecoveryCheck counts recovered points.
        /// </summary>
        public static DateTime          sActPointTimer;
		public static int				sQuality			= 0;
		public static int				sLanguage			= 0;
		public static int				sIconID				= 0;
        /// <summary>
        /// One bit per prize index ix, stored at word ix &gt;&gt; 5, bit ix % 32.
        /// </summary>
        public static uint[]            sGetWinPrize        = new uint[ciVSPRIZE_MAX / 32] { 0, 0, 0, 0 };
        public static int				sBuyOldOk			= 0;
		public static float				sVolumeBGM;
		public static float				sVolumeVoice;
		public static float				sVolumeSE;

		/// <summary>
		/// One bit per player ID, same layout: ID 38 sits in word 1, bit 6.
		/// </summary>
		public static uint[]			sPlBit				= new uint[ciPLIDWK_MAX / 32]{ 0, 0, 0, 0 };
		/// <summary>
		/// Bits added since the last InitAddItems; SetSaveSelableID sets them together with sPlBit.
		/// </summary>
		public static uint[]			sAddPlBit			= new uint[ciPLIDWK_MAX / 32]{ 0, 0, 0, 0 };
		/// <summary>
		/// Per-kind amounts added since the last InitAddItems, capped at ciITEM_HAVE_MAX.
		/// </summary>
		public static int[]				sAddItems			= new int[(int)eITEMKIND.ITEM_KIND_MAX];
        /// <summary>
        /// Per-kind amounts consumed since the last InitSubItems.
        /// </summary>
        public static int[]				sSubItems			= new int[(int)eITEMKIND.ITEM_KIND_MAX];
		/// <summary>
		/// Current per-kind counts, changed by SetItems, AddItems and SubItems.
		/// </summary>
		public static int[]				sItems				= new int[(int)eITEMKIND.ITEM_KIND_MAX];
		/// <summary>
		/// Only zeroed, saved and loaded in this class.
		/// </summary>
		public static int[]				sGetItems			= new int[(int)eITEMKIND.ITEM_KIND_MAX];
		/// <summary>
		/// Number of normal areas GetProgressAreaSub scans; InitVar sets 14 and a save may override
		/// it.
		/// </summary>
		public static int				sAreaMax;
		/// <summary>
		/// Normal-mode progress per area; InitAreaData allocates the inner arrays, so this must run
		/// before any accessor touches an element.
		/// </summary>
		public static CHLNG_SAVE[]		sAreaData			= new CHLNG_SAVE[ciAREA_MAX];
		public static int				sEvAreaMax;
		/// <summary>
		/// Event-mode progress with the same layout as sAreaData; CheckEventSaveData wipes it when
		/// the event number changes.
		/// </summary>
		public static CHLNG_SAVE[]		sEvAreaData			= new CHLNG_SAVE[ciAREA_MAX];
		public static int				sTotalWin			= 0;
		public static int				sAddTotalWin		= 0;
		public static int				sSingleCount		= 0;
		public static int				sVSFriendCount		= 0;
		public static int				sChallengeCount		= 0;
		public static int				sReqCount			= 0;
		public static int				sAddSingleCount		= 0;
		public static int				sAddVSFriendCount	= 0;
		public static int				sAddChallengeCount	= 0;
		public static int				sAddReqCount		= 0;
		/// <summary>
		/// eNETACT flags marking which kinds of local change are pending; the item, life and player
		/// ID methods set them and InitAddItems and InitSubItems clear ADD and SUB.
		/// </summary>
		public static uint				sNetAction;
        /// <summary>
        /// Event number whose progress is stored in sEvAreaData; LoadVar reads the event arrays
        /// only when this key is present in the save.
        /// </summary>
        public static int				sSaveEventNo		= 0;
        public static uint              sTutoFlag;
        public static string            sVer;

        /// <summary>
        /// Time stamp per request key; only entries dated today survive a save and reload.
        /// </summary>
        public static SortedList<string, System.DateTime>    sRequestDateTime;

        /// <summary>
        /// ePAUSESTATUS bits, changed only through SetPause and SetPauseVisible so the two flags
        /// stay independent.
        /// </summary>
        private static ePAUSESTATUS		sPause				= 0;

		public static uint[] charSelablePlIdTbl = {
			(uint)ePlID.ID_BIMAX_FLAME,
			(uint)ePlID.ID_BIMAX_STORM,
			(uint)ePlID.ID_BIMAX_EARTH,
			(uint)ePlID.ID_AZAZEL_____,
			(uint)ePlID.ID_IRONMASK_RE,
			(uint)ePlID.ID_TORGA______,
			(uint)ePlID.ID_KRANION_0__,
			(uint)ePlID.ID_KRANION_1__,
			(uint)ePlID.ID_KRANION_2__,
			(uint)ePlID.ID_BACHYURA___,
			(uint)ePlID.ID_AZELLOT____,
			(uint)ePlID.ID_KARAX______,
			(uint)ePlID.ID_ZACROS_____,
			(uint)ePlID.ID_ZOIK_______,
			(uint)ePlID.ID_PROTEUS____,
			(uint)ePlID.ID_RAFFLESIAN_,
			(uint)ePlID.ID_GUIRO______,
			(uint)ePlID.ID_MAGNA______,
			(uint)ePlID.ID_NERMEAN____,
			(uint)ePlID.ID_DRACONER___,
			(uint)ePlID.ID_BIMAX_FLM_2,
		};
		
		/// <summary>
		/// Player IDs InitVar unlocks at start: 0, 14, 15 and 19, which become bits 0, 14, 15 and
		/// 19 of sPlBit[0] (1 + 16384 + 32768 + 524288 = 573441).
		/// </summary>
		public static uint[] charInitPlIdTbl = {
			(uint)ePlID.ID_BIMAX_FLAME,
			(uint)ePlID.ID_BACHYURA___,
			(uint)ePlID.ID_AZELLOT____,
			(uint)ePlID.ID_PROTEUS____,
		};

		//------------------------------------------------
		// 
		private void Awake()
		{
			// 最新FPSを再設定
			EtcUtilScript.ChangeFPS( ciFPS );

			// プレイヤー基本情報を初期化
			sPlayer = new PUIINFO[2];
		}

		// Use this for initialization
		private void Start()
		{
			// Runs before the network and save setup below.
			DLManager.Create( this.gameObject );

			// フェードを初期化
			Instantiate( Resources.Load( "Common/Prefabs/UI_FADE" ) );

			// ネットワーク・読み込み初期化
			sNet			= this.gameObject.AddComponent<NetScript>();
			// These components live on the same object as this manager, so they persist as long as
			// it does.
			sLoadIndicator	= this.gameObject.AddComponent<LoadIndicator>();
			sIAB			= this.gameObject.AddComponent<IABScript>();

			// 全体システムを初期化
			sStageNo		= 0;
			// Resets per-session selection state; these values are not part of the save file.
			miEmType		= 0;
			for(int i=0; i<(int)eUSEITEM.USE_MAX___; i++)
			{
				sUseItem[ i ]	= 0;
			}
			// The menu starts on the title screen.
			sUINo			= MenuManager.eMENUUI.MENU_TITLE____;
			mShopInfo.Clear();
			sInfoURL		= string.Empty;

			sConnectOK	= false;

			sEvent		= 0;
			// Area 0, stage 1 in the area * 1000 + stage encoding, used until the server supplies
			// a value.
			sAreaServer = 1u;
			sEvAreaServer = 1u;

			// Clearing the deltas and their NETACT_ADD and NETACT_SUB flags first means nothing is
			// reported as pending before the save is read.
			InitAddItems();
			InitSubItems();
			// InitVar must come before LoadVar: it allocates sRequestDateTime and the area arrays
			// that LoadVar writes into, and it supplies defaults for every key a save lacks.
			InitVar();
			LoadVar();

			// Replaces the 1024 default with the value Unity reports (in megabytes).
			sHardMemorySize = SystemInfo.systemMemorySize;
		}

		/// <summary>
		/// kind 0 resets normal progress; any other value resets event progress.
		/// </summary>
		public static void InitAreaData(int kind = 0)
		{
			if (kind == 0)  InitAreaDataSub(ref sAreaData);
			else InitAreaDataSub(ref sEvAreaData);
		}

		/// <summary>
		/// CHLNG_SAVE is a struct, so the loop writes through array indexing to change the stored
		/// elements rather than copies.
		/// </summary>
		public static void InitAreaDataSub(ref CHLNG_SAVE[] _data)
		{
            // Each area gets fresh arrays: 8 stage words, 8 clear words and 3 empty friend slots,
            // with every mask and the unlock flag at 0.
            for (int i = 0; i < ciAREA_MAX; i++)
            {
                _data[i].mStage = new uint[ciSTAGE_MAX / 32];
                _data[i].mClearStage = new uint[ciSTAGE_MAX / 32];
                _data[i].mLockFriends = new string[ciUNLOCK_F_MAX];
                for (int j = 0; j < ciUNLOCK_F_MAX; j++) _data[i].mLockFriends[j] = string.Empty;
                _data[i].mEx = 0u;
                _data[i].mBoss = 0u;
                _data[i].mClearBoss = 0u;
                _data[i].mUnLocked = 0;
                for (int j = 0; j < ciSTAGE_MAX / 32; j++)
                {
                    _data[i].mStage[j] = 0u;
                    _data[i].mClearStage[j] = 0u;
                }
            }

            // 2 is bit 1, so stage 1 of area 0 starts opened; stage numbering in this class starts
            // at 1.
            _data[0].mStage[0] = 2;
		}

		/// <summary>
		/// Returns true only when event_no differs from the stored sSaveEventNo, in which case
		/// event progress is wiped, sEvAreaMax reset to 1 and the save written at once. sEvent is
		/// updated in either case.
		/// </summary>
		public static bool CheckEventSaveData(int event_no)
		{
			bool b = false;
			if(sSaveEventNo != event_no)
			{
				InitAreaData(1);

				// Both branches set 1.
				if(event_no == 0)	sEvAreaMax = 1;
				else				sEvAreaMax = 1;

				sSaveEventNo = event_no;

				b = true;

				// Saves immediately so the wiped event data and new sSaveEventNo are stored
				// together.
				SaveVar();
			}

			sEvent = event_no;

			return b;
		}

		//------------------------------------------------
		// ローカル上に変数を保存
		public static void LoadVar()
		{
			// セーブデータを取得
            string str = LocalSaveLoadScript.Load("system");

			// セーブデータが存在しない
			if( str == "none" ) return;

			// 展開
			IDictionary dic = ( IDictionary )MiniJSON.Json.Deserialize(str);

            // Each key is optional: a missing key leaves the InitVar default. Values are stored as
            // JSON strings by MakeSaveVar, so each is converted with ToString and parsed;
            // malformed text makes Parse throw.
            if (dic.Contains("sPersonID")) sPersonID = int.Parse(dic["sPersonID"].ToString());
            if (dic.Contains("sSecretID")) sSecretID = dic["sSecretID"].ToString();
            if (dic.Contains("sActPoint")) sActPoint = int.Parse(dic["sActPoint"].ToString());
            if (dic.Contains("sActPointTimer")) sActPointTimer = DateTime.Parse(dic["sActPointTimer"].ToString());
            if (dic.Contains("sQuality")) sQuality = int.Parse(dic["sQuality"].ToString());
            if (dic.Contains("sLanguage"))
            {
                sLanguage = int.Parse(dic["sLanguage"].ToString());
                // SetNGUILanguage masks the value to 0 or 1 and applies it to Localization at
                // once.
                SetNGUILanguage(sLanguage);
            }
            if (dic.Contains("sIconID")) sIconID = int.Parse(dic["sIconID"].ToString());
            if (dic.Contains("sTotalWin")) sTotalWin = int.Parse(dic["sTotalWin"].ToString());
            if (dic.Contains("sAddTotalWin")) sAddTotalWin = int.Parse(dic["sAddTotalWin"].ToString());
            if (dic.Contains("sGetWinPrize"))
            {
                // List entries past the 4-word capacity are ignored; a shorter list leaves the
                // remaining words as they were.
                IList lst = (IList)dic["sGetWinPrize"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < ciVSPRIZE_MAX / 32)
                    {
                        sGetWinPrize[i] = uint.Parse(lst[i].ToString());
                    }
                }
            }

			// 購入してたら更新
            if (dic.Contains("sBuyOldOk")) sBuyOldOk = int.Parse(dic["sBuyOldOk"].ToString());
            if (dic.Contains("sVolumeBGM")) sVolumeBGM = float.Parse(dic["sVolumeBGM"].ToString());
            if (dic.Contains("sVolumeSE")) sVolumeSE = float.Parse(dic["sVolumeSE"].ToString());
            if (dic.Contains("sVolumeVoice")) sVolumeVoice = float.Parse(dic["sVolumeVoice"].ToString());
            if (dic.Contains("sAreaMax")) sAreaMax = int.Parse(dic["sAreaMax"].ToString());
            if (dic.Contains("sEvAreaMax")) sEvAreaMax = int.Parse(dic["sEvAreaMax"].ToString());
         
            if (dic.Contains("sSingleCount")) sSingleCount = int.Parse(dic["sSingleCount"].ToString());
            if (dic.Contains("sVSFriendCount")) sVSFriendCount = int.Parse(dic["sVSFriendCount"].ToString());
            if (dic.Contains("sChallengeCount")) sChallengeCount = int.Parse(dic["sChallengeCount"].ToString());
            if (dic.Contains("sReqCount")) sReqCount = int.Parse(dic["sReqCount"].ToString());
            if (dic.Contains("sAddSingleCount")) sAddSingleCount = int.Parse(dic["sAddSingleCount"].ToString());
            if (dic.Contains("sAddVSFriendCount")) sAddVSFriendCount = int.Parse(dic["sAddVSFriendCount"].ToString());
            if (dic.Contains("sAddChallengeCount")) sAddChallengeCount = int.Parse(dic["sAddChallengeCount"].ToString());
            if (dic.Contains("sAddReqCount")) sAddReqCount = int.Parse(dic["sAddReqCount"].ToString());
            if (dic.Contains("sNetAction")) sNetAction = uint.Parse(dic["sNetAction"].ToString());
            if (dic.Contains("sTutoFlag")) sTutoFlag = uint.Parse(dic["sTutoFlag"].ToString());
            if (dic.Contains("sVer")) sVer = dic["sVer"].ToString();

            if (dic.Contains("sRequestDateTime"))
            {
                IDictionary ldic = (IDictionary)dic["sRequestDateTime"];

                // Only entries stamped with today's local date are copied in. This writes into the
                // list InitVar created, so LoadVar depends on InitVar having run.
                if (ldic.Count > 0)
                {
                    string s_date = DateTime.Now.ToString("yyyy/MM/dd");
                    foreach (DictionaryEntry d in ldic)
                    {
                        string key = d.Key.ToString();
                        string val = d.Value.ToString();
                        DateTime d_dt = DateTime.Parse(val);
                        string d_date = d_dt.ToString("yyyy/MM/dd");
                        if (d_date == s_date)
                        {
                            sRequestDateTime[key] = d_dt;
                        }
                    }
                }
            }

            // Arrays follow the same rule throughout: each element is parsed, entries beyond the
            // field's capacity are skipped and missing ones keep their current value.
            if (dic.Contains("sPlBit"))
            {
                IList lst = (IList)dic["sPlBit"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < ciPLIDWK_MAX / 32)
                    {
                        sPlBit[i] = uint.Parse(lst[i].ToString());
                    }
                }
            }

            if (dic.Contains("sAddPlBit"))
            {
                IList lst = (IList)dic["sAddPlBit"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < ciPLIDWK_MAX / 32)
                    {
                        sAddPlBit[i] = uint.Parse(lst[i].ToString());
                    }
                }
            }

            if (dic.Contains("sAddItems"))
            {
                IList lst = (IList)dic["sAddItems"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < sAddItems.Length)
                    {
                        sAddItems[i] = int.Parse(lst[i].ToString());
                    }
                }
            }

            if (dic.Contains("sSubItems"))
            {
                IList lst = (IList)dic["sSubItems"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < sSubItems.Length)
                    {
                        sSubItems[i] = int.Parse(lst[i].ToString());
                    }
                }
            }

            if (dic.Contains("sItems"))
            {
                IList lst = (IList)dic["sItems"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < sItems.Length)
                    {
                        sItems[i] = int.Parse(lst[i].ToString());
                    }
                }
            }

            if (dic.Contains("sGetItems"))
            {
                IList lst = (IList)dic["sGetItems"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < sGetItems.Length)
                    {
                        sGetItems[i] = int.Parse(lst[i].ToString());
                    }
                }
            }

            // Nested list, one inner list of up to 8 words per area. MiniJSON returns JSON arrays
            // as List<object>, which these casts depend on.
            if (dic.Contains("mStage"))
            {
                List<object> lstA = dic["mStage"] as List<object>;
                for (int i = 0; i < lstA.Count; i++)
                {
                    List<object> lstB = (List<object>)lstA[i];
                    for (int j = 0; j < lstB.Count; j++)
                    {
                        if (i < ciAREA_MAX && j < ciSTAGE_MAX / 32)
                        {
                            sAreaData[i].mStage[j] = uint.Parse(lstB[j].ToString());
                        }
                    }
                }
            }

            if (dic.Contains("mClearStage"))
            {
                List<object> lstA = dic["mClearStage"] as List<object>;
                for (int i = 0; i < lstA.Count; i++)
                {
                    List<object> lstB = (List<object>)lstA[i];
                    for (int j = 0; j < lstB.Count; j++)
                    {
                        if (i < ciAREA_MAX && j < ciSTAGE_MAX / 32)
                        {
							sAreaData[i].mClearStage[j] = uint.Parse(lstB[j].ToString());
                        }
                    }
                }
            }

            // Friend names are stored as JSON strings and copied without parsing.
            if (dic.Contains("mLockFriends"))
            {
                List<object> lstA = dic["mLockFriends"] as List<object>;
                for (int i = 0; i < lstA.Count; i++)
                {
                    List<object> lstB = (List<object>)lstA[i];
                    for (int j = 0; j < lstB.Count; j++)
                    {
                        if (i < ciAREA_MAX && j < ciUNLOCK_F_MAX)
                        {
                            sAreaData[i].mLockFriends[j] = (string)lstB[j];
                        }
                    }
                }
            }

            // One mask per area, read into mEx in order of area index.
            if (dic.Contains("mEx"))
            {
                IList lst = (IList)dic["mEx"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < ciAREA_MAX)
                    {
                        sAreaData[i].mEx = uint.Parse(lst[i].ToString());
                    }
                }
            }
            if (dic.Contains("mBoss"))
            {
                IList lst = (IList)dic["mBoss"];
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i < ciAREA_MAX)
                    {
                        sAreaData[i].mBoss = uint.Parse(lst[i].ToString());
                    }
                }
            }
			if (dic.Contains("mClearBoss"))
			{
				IList lst = (IList)dic["mClearBoss"];
				for (int i = 0; i < lst.Count; i++)
				{
                    if (i < ciAREA_MAX)
					{
						sAreaData[i].mClearBoss = uint.Parse(lst[i].ToString());
					}
				}
			}
			if (dic.Contains("mUnLocked"))
			{
				IList lst = (IList)dic["mUnLocked"];
				for (int i = 0; i < lst.Count; i++)
				{
                    if (i < ciAREA_MAX)
					{
						sAreaData[i].mUnLocked = int.Parse(lst[i].ToString());
					}
				}
			}

            // The event arrays are only read when sSaveEventNo is present, so a save without it
            // keeps the freshly initialised event progress.
            if (dic.Contains("sSaveEventNo"))
            {
                sSaveEventNo = int.Parse(dic["sSaveEventNo"].ToString());

                if (dic.Contains("mEvStage"))
                {
                    // Same parsing as mStage, but into sEvAreaData.
                    List<object> lstA = dic["mEvStage"] as List<object>;
                    for (int i = 0; i < lstA.Count; i++)
                    {
                        List<object> lstB = (List<object>)lstA[i];
                        for (int j = 0; j < lstB.Count; j++)
                        {
                            if (i < ciAREA_MAX && j < ciSTAGE_MAX / 32)
                            {
								sEvAreaData[i].mStage[j] = uint.Parse(lstB[j].ToString());
                            }
                        }
                    }
                }

                if (dic.Contains("mEvClearStage"))
                {
                    List<object> lstA = dic["mEvClearStage"] as List<object>;
                    for (int i = 0; i < lstA.Count; i++)
                    {
                        List<object> lstB = (List<object>)lstA[i];
                        for (int j = 0; j < lstB.Count; j++)
                        {
							if (i < ciAREA_MAX && j < ciSTAGE_MAX / 32)
                            {
                                sEvAreaData[i].mClearStage[j] = uint.Parse(lstB[j].ToString());
                            }
                        }
                    }
                }

                if (dic.Contains("mEvLockFriends"))
                {
                    List<object> lstA = dic["mEvLockFriends"] as List<object>;
                    for (int i = 0; i < lstA.Count; i++)
                    {
                        List<object> lstB = (List<object>)lstA[i];
                        for (int j = 0; j < lstB.Count; j++)
                        {
                            if (i < ciAREA_MAX && j < ciUNLOCK_F_MAX)
                            {
                                sEvAreaData[i].mLockFriends[j] = (string)lstB[j];
                            }
                        }
                    }
                }

                if (dic.Contains("mEvEx"))
                {
                    IList lst = (IList)dic["mEvEx"];
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (i < ciAREA_MAX)
                        {
                            sEvAreaData[i].mEx = uint.Parse(lst[i].ToString());
                        }
                    }
                }

                if (dic.Contains("mEvBoss"))
                {
                    IList lst = (IList)dic["mEvBoss"];
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (i < ciAREA_MAX)
                        {
							sEvAreaData[i].mBoss = uint.Parse(lst[i].ToString());
                        }
                    }
                }
				if (dic.Contains("mEvClearBoss"))
				{
					IList lst = (IList)dic["mEvClearBoss"];
					for (int i = 0; i < lst.Count; i++)
					{
                        if (i < ciAREA_MAX)
						{
							sEvAreaData[i].mClearBoss = uint.Parse(lst[i].ToString());
						}
					}
				}
				if (dic.Contains("mEvUnLocked"))
				{
					IList lst = (IList)dic["mEvUnLocked"];
					for (int i = 0; i < lst.Count; i++)
					{
                        if (i < ciAREA_MAX)
						{
							sEvAreaData[i].mUnLocked = int.Parse(lst[i].ToString());
						}
					}
				}
            }
		}

		/// <summary>
		/// Builds the save text by string concatenation; the keys must match those LoadVar looks
		/// up, and the event arrays use the mEv prefix.
		/// </summary>
		public static void MakeSaveVar(ref string jstr)
		{
			string fstr = "";
			string fstr1 = "";
			string fstr2 = "";
            string fstr3 = "";
            string fstr4 = "";
            string fstr5 = "";
            string fstr6 = "";
            string fstr7 = "";
            string fstr8 = "";
            string fstr9 = "";
            string fstr10 = "";
            string fstra = "";
            string fstrb = "";
			string fstrc = "";
			string fstrd = "";
			string fstre = "";
			string fstrf = "";
			string fstrj = "";
			string fstrk = "";
			string fstrl = "";
			string fstrm = "";
            string fstrn = "";

            // Joins the 4 prize words with commas and no trailing comma: words {1,0,0,0} become
            // "1,0,0,0".
            for(int p=0; p<ciVSPRIZE_MAX/32; p++)
			{
				fstrk += sGetWinPrize[ p ].ToString();
				if(p < ciVSPRIZE_MAX/32-1)
				{
					fstrk += ",";
				}
			}

			// Only today's request times are written, each as "key":"yyyy/MM/dd HH:mm:ss", with a
			// comma before every entry after the first.
			int rdate_cnt = 0;
			string o_date = DateTime.Now.ToString("yyyy/MM/dd");
            for(int i=0; i<sRequestDateTime.Count; i++)
			{
				string key = sRequestDateTime.Keys[ i ];
				DateTime d_dt = sRequestDateTime[ key ];
				string d_date = d_dt.ToString("yyyy/MM/dd");
				if(d_date == o_date)
				{
				string tmp = "\""+key+"\":\""+d_dt.ToString("yyyy/MM/dd HH:mm:ss")+"\"";
				if(rdate_cnt > 0)
				{
					fstrn += ",";
				}
				fstrn += tmp;

                rdate_cnt ++;
				}
			}

			// sPlBit and sAddPlBit are joined in one pass, each with 4 comma-separated words.
			for(int p=0; p<ciPLIDWK_MAX/32; p++)
			{
				fstr += sPlBit[ p ].ToString();
				fstr1 += sAddPlBit[ p ].ToString();
				if(p < ciPLIDWK_MAX/32-1)
				{
					fstr += ",";
					fstr1 += ",";
				}
			}
			// The four item arrays are joined in one pass, each as ITEM_KIND_MAX (16)
			// comma-separated counts.
			for(int p=0; p<(int)eITEMKIND.ITEM_KIND_MAX; p++)
			{
				fstr2 += sItems[ p ].ToString();
				fstr3 += sGetItems[ p ].ToString();
				fstr8 += sAddItems[ p ].ToString();
				fstr9 += sSubItems[ p ].ToString();
				if(p < (int)eITEMKIND.ITEM_KIND_MAX-1)
				{
					fstr2 += ",";
					fstr3 += ",";
					fstr8 += ",";
					fstr9 += ",";
				}
			}

			// For every one of the 128 areas: fstr4 and fstr5 get a bracketed list of 8 words,
			// fstr6 a bracketed list of the 3 quoted friend names, and fstr7, fstra, fstrl and
			// fstrm one value each for mEx, mBoss, mClearBoss and mUnLocked.
			for(int ai=0; ai<ciAREA_MAX; ai++)
			{
                //stage
				fstr4 += "[";
				fstr5 += "[";
				for(int si=0; si<ciSTAGE_MAX/32; si++)
				{
					fstr4 += sAreaData[ ai ].mStage[ si ].ToString();
					fstr5 += sAreaData[ ai ].mClearStage[ si ].ToString();
					if(si < ciSTAGE_MAX/32-1)
					{
						fstr4 += ",";
						fstr5 += ",";
					}
				}

				fstr6 += "[";
				for(int i=0; i<ciUNLOCK_F_MAX; i++)
				{
					fstr6 += "\""+sAreaData[ ai ].mLockFriends[ i ] +"\"" + ",";
				}

                //ex
                fstr7 += sAreaData[ai].mEx.ToString() + ",";

                //boss
                fstra += sAreaData[ai].mBoss.ToString() + ",";

				fstrl += sAreaData[ ai ].mClearBoss.ToString() + ",";

				fstrm += sAreaData[ ai ].mUnLocked.ToString() + ",";

				fstr4 += "]";
				fstr5 += "]";
				fstr6 += "]";

				// Bracketed per-area lists are separated by commas except after the last area.
				if(ai < ciAREA_MAX-1)
				{
					fstr4 += ",";
					fstr5 += ",";
					fstr6 += ",";
				}
			}
			// Same layout as the loop above, but from sEvAreaData into the mEv* strings.
			for(int ai=0; ai<ciAREA_MAX; ai++)
			{
                //stage
				fstr10 += "[";
				fstrb += "[";
				for(int si=0; si<ciSTAGE_MAX/32; si++)
				{
					fstr10 += sEvAreaData[ ai ].mStage[ si ].ToString();
					fstrb += sEvAreaData[ ai ].mClearStage[ si ].ToString();
					if(si < ciSTAGE_MAX/32-1)
					{
						fstr10 += ",";
						fstrb += ",";
					}
				}

				fstrc += "[";
				for(int i=0; i<ciUNLOCK_F_MAX; i++)
				{
					fstrc += "\""+sEvAreaData[ ai ].mLockFriends[ i ] +"\"" + ",";
				}

                //ex
                fstrd += sEvAreaData[ai].mEx.ToString() + ",";

                //boss
                fstre += sEvAreaData[ai].mBoss.ToString() + ",";

				fstrj += sEvAreaData[ ai ].mClearBoss.ToString() + ",";

				fstrf += sEvAreaData[ ai ].mUnLocked.ToString() + ",";

				fstr10 += "]";
				fstrb += "]";
				fstrc += "]";

				if(ai < ciAREA_MAX-1)
				{
					fstr10 += ",";
					fstrb += ",";
					fstrc += ",";
				}
			}

            // Scalars are all written as quoted strings, which is why LoadVar parses every value
            // from its ToString form.
            jstr= "{\"sPersonID\":\"" + sPersonID.ToString()
                                + "\",\"sSecretID\":\"" + sSecretID.ToString()
                                + "\",\"sActPoint\":\"" + sActPoint.ToString()
                                + "\",\"sActPointTimer\":\"" + sActPointTimer.ToString("yyyy/MM/dd HH:mm:ss")
                                + "\",\"sQuality\":\"" + sQuality.ToString()
                                + "\",\"sLanguage\":\"" + sLanguage.ToString()
                                + "\",\"sIconID\":\"" + sIconID.ToString()
								+ "\",\"sGetWinPrize\":[" + fstrk
								+ "],\"sBuyOldOk\":\"" + sBuyOldOk.ToString()
								+ "\",\"sVolumeBGM\":\"" + sVolumeBGM.ToString()
								+ "\",\"sVolumeSE\":\"" + sVolumeSE.ToString()
								+ "\",\"sVolumeVoice\":\"" + sVolumeVoice.ToString()
                                + "\",\"sAreaMax\":\"" + sAreaMax.ToString()
                                + "\",\"sEvAreaMax\":\"" + sEvAreaMax.ToString()
                                + "\",\"sTotalWin\":\"" + sTotalWin.ToString()
                                + "\",\"sAddTotalWin\":\"" + sAddTotalWin.ToString()
                                + "\",\"sSingleCount\":\"" + sSingleCount.ToString()
                                + "\",\"sVSFriendCount\":\"" + sVSFriendCount.ToString()
                                + "\",\"sChallengeCount\":\"" + sChallengeCount.ToString()
                                + "\",\"sReqCount\":\"" + sReqCount.ToString()
                                + "\",\"sAddSingleCount\":\"" + sAddSingleCount.ToString()
                                + "\",\"sAddVSFriendCount\":\"" + sAddVSFriendCount.ToString()
                                + "\",\"sAddChallengeCount\":\"" + sAddChallengeCount.ToString()
                                + "\",\"sAddReqCount\":\"" + sAddReqCount.ToString()
                                + "\",\"sNetAction\":\"" + sNetAction.ToString()
                                + "\",\"sTutoFlag\":\"" + sTutoFlag.ToString()
                                + "\",\"sSaveEventNo\":\"" + sSaveEventNo.ToString()
                                + "\",\"sVer\":\"" + sVer.ToString()
                                + "\",\"sRequestDateTime\":{" + fstrn
                                + "}\"sPlBit\":[" + fstr
								+ "],\"sAddItems\":[" + fstr8
								+ "],\"sSubItems\":[" + fstr9
                                + "],\"sAddPlBit\":[" + fstr1
                                + "],\"sItems\":[" + fstr2
                                + "],\"sGetItems\":[" + fstr3
                                + "],\"mStage\":[" + fstr4
                                + "],\"mClearStage\":[" + fstr5
                                + "],\"mEx\":[" + fstr7
                                + "],\"mBoss\":[" + fstra
                                + "],\"mClearBoss\":[" + fstrl
                                + "],\"mUnLocked\":[" + fstrm
								+ "],\"mLockFriends\":[" + fstr6
								+ "],\"mEvStage\":[" + fstr10
								+ "],\"mEvClearStage\":[" + fstrb
								+ "],\"mEvEx\":[" + fstrd
								+ "],\"mEvBoss\":[" + fstre
								+ "],\"mEvClearBoss\":[" + fstrj
								+ "],\"mEvUnLocked\":[" + fstrf
								+ "],\"mEvLockFriends\":[" + fstrc
								+ "],}";
		}

		/// <summary>
		/// Serialises the whole state and hands it to LocalSaveLoadScript under "system", the same
		/// key LoadVar reads; isSaveNow is passed through unchanged.
		/// </summary>
		public static void SaveVar(bool isSaveNow=true)
		{
			// セーブデータを作成
			string jstr = string.Empty;

			MakeSaveVar(ref jstr);

			// ローカルにセーブ
            LocalSaveLoadScript.Save("system", jstr, isSaveNow);
		}

		//------------------------------------------------
		// 進行度取得 : エリア番号 * 1000 + ステージ数
		public static uint GetProgressArea()
		{
			// Result is area * 1000 + opened stage count, read from normal-mode progress.
			return GetProgressAreaSub(eGAMESUBMODE.CHALLENGE_NORMAL);
		}

		public static uint GetProgressEventArea()
		{
			// Same encoding, read from event progress.
			return GetProgressAreaSub(eGAMESUBMODE.CHALLENGE_EVENT);
		}

		/// <summary>
		/// The accessors called here pick their array from sGameSubMode, so the mode is switched to
		/// mode_w and restored before returning.
		/// </summary>
		private static uint GetProgressAreaSub(eGAMESUBMODE mode_w)
		{
			eGAMESUBMODE oSubMode = sGameSubMode;
			sGameSubMode = mode_w;

			uint area = 0u;
			// Counts areas among the first sAreaMax whose first stage word (stages 0 to 31) is
			// non-zero; minus one gives the last opened area when areas open in order.
			for(int i=0; i<sAreaMax; i++)
			{
				if(GetAreaAdvance((uint)i, 0u) != 0u) area++;
			}
			if(area > 0u) area--;

			uint stage = 0u;
			// Counts opened stages 1 to 255 in that area. Example: areas 0, 1 and 2 opened and
			// stages 1 to 4 of area 2 opened gives 2 * 1000 + 4 = 2004.
			for(int i=1; i<ciSTAGE_MAX; i++)
			{
				if(GetAreaStageAdvance(area, (uint)i) != 0u) stage++;
			}

			uint progress = area * 1000u + stage;
			sGameSubMode = oSubMode;
			return progress;
		}

		/// <summary>
		/// Resets every saved field to its starting value and allocates the collections and area
		/// arrays that LoadVar and the accessors need.
		/// </summary>
		public static void InitVar()
		{
			sPersonID = -1;
			sSecretID = "";
			sActPoint = ciACT_MAX;
			sActPointTimer	= DateTime.Now;
			sQuality = 0;
			sLanguage = 0;
			// Applies language 0 to Localization right away.
			SetNGUILanguage(sLanguage);
			sIconID = 0;

			sTotalWin = 0;
			sAddTotalWin = 0;
			for (int v = 0; v < ciVSPRIZE_MAX / 32; v++)
			{
				sGetWinPrize[v] = 0u;
			}

			sBuyOldOk = 0;

			sVolumeBGM = 0.5f;
			sVolumeSE = 0.5f;
			sVolumeVoice = 0.5f;

			sAreaMax = 14;
			sEvAreaMax = 1;

			sSingleCount		= 0;
			sVSFriendCount		= 0;
			sChallengeCount		= 0;
			sReqCount			= 0;
			sAddSingleCount		= 0;
			sAddVSFriendCount	= 0;
			sAddChallengeCount	= 0;
			sAddReqCount		= 0;
			// All four pending flags start set.
			sNetAction			= (uint)(eNETACT.NETACT_ADD | eNETACT.NETACT_SUB | eNETACT.NETACT_ACT | eNETACT.NETACT_HIS);
			sSaveEventNo		= 0;
			sTutoFlag			= (uint)eTUTO.TUTO_NO;
			sVer				= "";

			sRequestDateTime	= new SortedList<string, DateTime>();

            // 4 words cover the 128 player ID bits.
            for (int i = 0; i < 4; i++)
            {
                sPlBit[i] = 0u;
                sAddPlBit[i] = 0u;
            }
            // Sets each starting ID's bit, word id >> 5 and bit id % 32.
            for (int i = 0; i < charInitPlIdTbl.Length; i++)
            {
                uint n = charInitPlIdTbl[i] >> 5;
                uint b = charInitPlIdTbl[i] % 32u;
                sPlBit[n] |= 1u << (int)b;
            }

			for (int i = 0; i < (int)eITEMKIND.ITEM_KIND_MAX; i++)
			{
				sItems[i] = 0;
				sGetItems[i] = 0;
				sAddItems[i] = 0;
				sSubItems[i] = 0;
			}

			// Both normal (0) and event (1) progress are reset.
			InitAreaData();
			InitAreaData(1);
		}
		
		//引継ぎ用リセット
		public static void DeviceChangeChallengeRestore()
		{
			// Marks every tutorial step finished, rebuilds normal progress from the server values
			// and saves at once.
			sTutoFlag = TUTO_FINISH;
			DeviceChangeChallengeRestoreSub();
			SaveVar();
		}
		/// <summary>
		/// Rebuilds normal (type_w 0) or event progress from the server's packed area value and EX
		/// and boss lists, reading stage order from the area map files. sGameSubMode is switched so
		/// the setters write the right array and is restored at the end.
		/// </summary>
		public static void DeviceChangeChallengeRestoreSub(int type_w=0)
		{
            uint lastArea, lastStage, areaNo, fileNo;
			eGRIDTYPE eg;
            List<object> lstA = null;
            string path;
            TextAsset temp = null;
			Dictionary<string, object> dic;
			eGAMESUBMODE oSubMode = sGameSubMode;

            if (type_w == 0){ sGameSubMode = eGAMESUBMODE.CHALLENGE_NORMAL; }
			else			{ sGameSubMode = eGAMESUBMODE.CHALLENGE_EVENT; }

			// Starts from empty progress, so everything set below comes only from the server
			// values.
			InitAreaData(type_w);
            
			string mapFolder;
			uint areaServer;
            string exServer;
            string bossServer;
            if (type_w == 0)
			{
				mapFolder		= ChallengeTools.sMAPFOLDER;
				areaServer		= sAreaServer;
				exServer		= sExServer;
				bossServer		= sBossServer;
			}else{
				mapFolder		= "Menu/Prefabs/Event/area";
				areaServer		= sEvAreaServer;
				exServer		= sEvExServer;
				bossServer		= sEvBossServer;
			}

			// Example: 2004 gives lastArea 2 and lastStage 4.
			lastArea = areaServer / 1000u;
			lastStage = areaServer % 1000u;

			// Areas 0 to lastArea inclusive are processed; a missing map file for an area skips
			// it.
			for (areaNo = 0u; areaNo < lastArea + 1u; areaNo++)
			{
                fileNo = areaNo + 1;

				path = mapFolder + "/a" + fileNo.ToString();
				temp = (TextAsset)Resources.Load(path, typeof(TextAsset));
				if (null == temp) continue;

				dic = Json.Deserialize(temp.text) as Dictionary<string, object>;
				if (null != dic)
				{
					// The "area" list holds one entry per grid cell, with the grid type at index
					// 0.
					lstA = (List<object>)dic["area"];
					int jxi = 1;

					foreach (List<object> lstB in lstA)
	                {
	                    // Boss cells are skipped and do not advance the stage counter jxi.
	                    eg = (eGRIDTYPE)((long)lstB[0]);
	                    int iy = (int)((long)lstB[1]);

	                    if(eg != eGRIDTYPE.BOSS)
	                    {
	                        SysManager.SetAreaStageAdvance(areaNo, (uint)jxi);
	                        // With lastStage 4, stages 1 to 3 are opened and cleared and stage 4
	                        // is only opened; earlier areas have every non-boss stage opened and
	                        // cleared.
	                        if(lastArea == areaNo)
	                        {
	                            // The stage is opened before this test, so in the last area stage
	                            // lastStage ends up opened but not cleared.
	                            if(jxi >= lastStage) break;

	                            SysManager.SetClearAreaStage(areaNo, (uint)jxi);
	                        }else{
	                            SysManager.SetClearAreaStage(areaNo, (uint)jxi);
	                        }

	                        jxi++;
	                    }
	                }
				}

				// The map text is released after each area.
				Resources.UnloadAsset(temp);
				temp = null;
			}

			// A value with a comma is split and entry i becomes the EX mask of area i; a value
			// with no comma is area 0's mask.
			if (exServer != string.Empty)
			{
				if (exServer.IndexOf(",") > 0)
				{
                    string[] arrayExServer = exServer.Split(',');

                    int xi=0;
					foreach(string ex in arrayExServer)
					{
						SysManager.SetU32ExAdvance((uint)xi, uint.Parse(ex));
                        xi++;
					}
				}else{
					SysManager.SetU32ExAdvance(0, uint.Parse(exServer));
				}
			}
			// Boss masks follow the same layout, and each value is stored as both the cleared and
			// the reached boss mask of its area.
			if (bossServer != string.Empty)
			{
				if (bossServer.IndexOf(",") > 0)
				{
                    string[] arrayBossSever = bossServer.Split(',');

                    int yi = 0;
					foreach(string boss in arrayBossSever)
					{
						SetU32ClearBoss((uint)yi, uint.Parse(boss));
						SetU32BossAdvance((uint)yi, uint.Parse(boss));
                        yi++;
					}
				}else{
					SetU32ClearBoss(0, uint.Parse(bossServer));
					SetU32BossAdvance(0, uint.Parse(bossServer));
				}
			}
			// Restores the caller's mode.
			sGameSubMode = oSubMode;
		}
		//整数データからビット配列にする
		public static void SetPlbitsFromServer(string net_bit)
		{
			// net_bit is a binary string with the most significant bit first, so it is cut into
			// 32-character chunks from the end. Example: 40 characters give word 0 from the last
			// 32 characters and word 1 from the first 8.
			int bl =net_bit.Length;
			int bl2 = bl;
			string strdata;
			// A fresh array, so words the string does not reach end up 0 and all 4 words of sPlBit
			// are replaced; an empty string clears them all.
			uint[] tmpPlbit = new uint[4];
			int ii=0;
			while(bl2 > 0)
			{
				bl2 -= 32;
				if(bl2 < 0)
				{
					int l = 32 + bl2;
					strdata = net_bit.Substring(0, l);
				}else{
					strdata = net_bit.Substring(bl2, 32);
				}
				// Convert.ToUInt32 with base 2 turns the chunk into the word.
				tmpPlbit[ii] = System.Convert.ToUInt32(strdata, 2);
				ii ++;
			}
			for(int p=0; p<4; p++)
			{
				if(sPlBit[ p ] != tmpPlbit[ p ])
				{
					sPlBit[ p ] = tmpPlbit[ p ];
				}
			}
		}

		public static void SetNGUILanguage(int lang_w)
		{
			// Only the lowest bit is kept: even values select 0 ("Indonesian") and odd values
			// select 1 ("English").
			lang_w &= 1;
			sLanguage = lang_w;
			if (sLanguage == 0)
				Localization.language = "Indonesian";
			else
				Localization.language = "English";
		}

		/// <summary>
		/// Zeroes every field of all ciEX_MAX entries in place.
		/// </summary>
		public static void InitChallengeExInfo()
		{
			for(int i=0; i<ciEX_MAX; i++)
			{
				sChallengeExInfo[ i ].mExist		= 0;
				sChallengeExInfo[ i ].miSecret		= 0;
                sChallengeExInfo[i].muiClear = 0u;
                sChallengeExInfo[i].muiClearPtr = 0u;
                sChallengeExInfo[i].muiPlSet0 = 0u;
                sChallengeExInfo[i].muiPlSet0Ptr = 0u;
                sChallengeExInfo[i].muiPlSet1 = 0u;
                sChallengeExInfo[i].muiPlSet1Ptr = 0u;
			}
		}

		/// <summary>
		/// Returns the friend name in slot ix of the area for the current mode, or an empty string
		/// when either index is too large.
		/// </summary>
		public static string GetLockHelpFriend(int area_no, int ix)
		{
            if (area_no >= ciAREA_MAX) return string.Empty;
            if (ix >= ciUNLOCK_F_MAX) return string.Empty;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return sEvAreaData[ area_no ].mLockFriends[ ix ];
			}else{
				return sAreaData[ area_no ].mLockFriends[ ix ];
			}
		}

		/// <summary>
		/// Stores friend_w in the first empty slot unless the name is already in an earlier slot;
		/// when all 3 slots hold other names, nothing changes.
		/// </summary>
		public static void SetLockHelpFriend(int area_no, string friend_w)
		{
            if (area_no >= ciAREA_MAX) return;

			int i;
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				for(i=0; i<ciUNLOCK_F_MAX; i++)
				{
					if(sEvAreaData[ area_no ].mLockFriends[i] == string.Empty)
					{
						sEvAreaData[ area_no ].mLockFriends[i] = friend_w;
						break;
					}else{
						if(sEvAreaData[ area_no ].mLockFriends[i] == friend_w) break;
					}
				}
			}else{
				for(i=0; i<ciUNLOCK_F_MAX; i++)
				{
					if(sAreaData[ area_no ].mLockFriends[i] == string.Empty)
					{
						sAreaData[ area_no ].mLockFriends[i] = friend_w;
						break;
					}else{
						if(sAreaData[ area_no ].mLockFriends[i] == friend_w) break;
					}
				}
			}
		}

		//------------------------------------------------
		// プログレスデータ取得 :area bitを0面optionに置き換え
		public static uint GetAreaAdvance(uint area_no, uint stage_32)
		{
            // Returns a whole 32-bit word of opened-stage bits: stage_32 0 covers stages 0 to 31,
            // 1 covers 32 to 63, and so on.
            if (area_no >= ciAREA_MAX) return 0u;
            if (stage_32 >= ciSTAGE_MAX / 32) return 0u;
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return sEvAreaData[ area_no ].mStage[ stage_32 ];
			}
			return sAreaData[ area_no ].mStage[ stage_32 ];
		}

		/// <summary>
		/// Returns the stage's bit mask value rather than 1, so callers compare the result with 0.
		/// Example: stage 37 reads word 37 &gt;&gt; 5 = 1, bit 37 % 32 = 5, mask 0x20.
		/// </summary>
		public static uint GetAreaStageAdvance(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
            if (stage_no >= ciSTAGE_MAX) return 0u;
			uint wi	= stage_no >> 5;
			uint wk	= stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return ( sEvAreaData[ area_no ].mStage[ wi ] & ( 1u << (int)wk ));
			}
			return ( sAreaData[ area_no ].mStage[ wi ] & ( 1u << (int)wk ));
		}

		/// <summary>
		/// Opens one stage in the current mode's array; out-of-range area or stage numbers are
		/// ignored.
		/// </summary>
		public static void SetAreaStageAdvance(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciSTAGE_MAX) return;
			uint wi = stage_no >> 5;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mStage[ wi ] |= 1u << (int)(wk & 0x1fu);
			}else{
				sAreaData[ area_no ].mStage[ wi ] |= 1u << (int)(wk & 0x1fu);
			}
		}
		/// <summary>
		/// Clears one stage's opened bit, leaving its cleared bit untouched.
		/// </summary>
		public static void ResetAreaStageAdvance(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciSTAGE_MAX) return;
			uint wi = stage_no >> 5;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mStage[ wi ] &= ~(1u << (int)(wk & 0x1fu));
			}else{
				sAreaData[ area_no ].mStage[ wi ] &= ~(1u << (int)(wk & 0x1fu));
			}
		}

		//------------------------------------------------
		// プログレスデータ取得 : EX
		public static uint GetExAdvance(uint area_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return sEvAreaData[ area_no ].mEx;
			}
			return sAreaData[ area_no ].mEx;
		}

		/// <summary>
		/// EX numbers are below 32, so a single uint holds them all; the result is the bit's mask
		/// value or 0.
		/// </summary>
		public static uint GetExAdvance(uint area_no, uint ex_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
            if (ex_no >= ciEX_MAX) return 0u;
			uint wk = ex_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return (sEvAreaData[ area_no ].mEx & (1u << (int)wk));
			}
			return (sAreaData[ area_no ].mEx & ( 1u << (int)wk ));
		}

		public static void SetExAdvance(uint area_no, uint ex_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (ex_no >= ciEX_MAX) return;
			uint wk = ex_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mEx |= 1u << (int)(wk & 0x1fu);
			}else{
				sAreaData[ area_no ].mEx |= 1u << (int)(wk & 0x1fu);
			}
		}

		/// <summary>
		/// Replaces the whole mask, as DeviceChangeChallengeRestoreSub does with server values.
		/// </summary>
		public static void SetU32ExAdvance(uint area_no, uint ex_w)
		{
            if (area_no >= ciAREA_MAX) return;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mEx = ex_w;
			}else{
				sAreaData[ area_no ].mEx = ex_w;
			}
		}

		public static void ResetExAdvance(uint area_no, uint ex_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (ex_no >= ciEX_MAX) return;
			uint wk = ex_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mEx &= ~(1u << (int)(wk & 0x1fu));
			}else{
				sAreaData[ area_no ].mEx &= ~(1u << (int)(wk & 0x1fu));
			}
		}

		//------------------------------------------------
		// プログレスデータ取得 : BOSS
		public static uint GetBossAdvance(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
            if (stage_no >= ciBOSS_MAX) return 0u;
			uint wk	= stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return (sEvAreaData[ area_no ].mBoss & ( 1u << (int)wk ));
			}
			return (sAreaData[ area_no ].mBoss & ( 1u << (int)wk ));
		}

		public static void SetBossAdvance(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciBOSS_MAX) return;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mBoss |= 1u << (int)(wk & 0x1fu);
			}else{
				sAreaData[ area_no ].mBoss |= 1u << (int)(wk & 0x1fu);
			}
		}
		/// <summary>
		/// Replaces the area's whole boss mask.
		/// </summary>
		public static void SetU32BossAdvance(uint area_no, uint stage_w)
		{
            if (area_no >= ciAREA_MAX) return;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mBoss = stage_w;
			}else{
				sAreaData[ area_no ].mBoss = stage_w;
			}
		}
		public static void ResetBossAdvance(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciBOSS_MAX) return;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mBoss &= ~(1u << (int)(wk & 0x1fu));
			}else{
				sAreaData[ area_no ].mBoss &= ~(1u << (int)(wk & 0x1fu));
			}
		}

		//------------------------------------------------
		// クリアデータ取得
		public static uint GetClearArea(uint area_no, uint stage_32)
		{
            if (area_no >= ciAREA_MAX) return 0u;
            if (stage_32 >= ciSTAGE_MAX / 32) return 0u;
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return sEvAreaData[ area_no ].mClearStage[ stage_32 ];
			}
			return sAreaData[ area_no ].mClearStage[ stage_32 ];
		}

		/// <summary>
		/// Uses the same word and bit split as GetAreaStageAdvance, but on mClearStage.
		/// </summary>
		public static uint GetClearAreaStage(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
            if (stage_no >= ciSTAGE_MAX) return 0u;
			uint wi	= stage_no >> 5;
			uint wk	= stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return ( sEvAreaData[ area_no ].mClearStage[ wi ] & ( 1u << (int)wk ));
			}
			return ( sAreaData[ area_no ].mClearStage[ wi ] & ( 1u << (int)wk ));
		}

		public static void SetClearAreaStage(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciSTAGE_MAX) return;
			uint wi = stage_no >> 5;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mClearStage[ wi ] |= 1u << (int)(wk & 0x1fu);
			}else{
				sAreaData[ area_no ].mClearStage[ wi ] |= 1u << (int)(wk & 0x1fu);
			}
		}
		public static void ResetClearAreaStage(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciSTAGE_MAX) return;
			uint wi = stage_no >> 5;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mClearStage[ wi ] &= ~(1u << (int)(wk & 0x1fu));
			}else{
				sAreaData[ area_no ].mClearStage[ wi ] &= ~(1u << (int)(wk & 0x1fu));
			}
		}
		/// <summary>
		/// Clears all 8 cleared-stage words of the area and leaves the opened bits alone.
		/// </summary>
		public static void ResetClearArea(uint area_no)
		{
            if (area_no >= ciAREA_MAX) return;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				for(uint i=0; i<ciSTAGE_MAX/32; i++)
				{
					sEvAreaData[ area_no ].mClearStage[ i ] = 0u;
				}
			}else{
				for(uint i=0; i<ciSTAGE_MAX/32; i++)
				{
					sAreaData[ area_no ].mClearStage[ i ] = 0u;
				}
			}
		}

		/// <summary>
		/// Whole cleared-boss mask of the area.
		/// </summary>
		public static uint GetClearBoss(uint area_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return sEvAreaData[ area_no ].mClearBoss;
			}
			return sAreaData[ area_no ].mClearBoss;
		}

		public static uint GetClearBoss(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return 0u;
            if (stage_no >= ciBOSS_MAX) return 0u;
			uint wk	= stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return (sEvAreaData[ area_no ].mClearBoss & ( 1u << (int)wk ));
			}
			return (sAreaData[ area_no ].mClearBoss & ( 1u << (int)wk ));
		}

		public static void SetClearBoss(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciBOSS_MAX) return;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mClearBoss |= 1u << (int)(wk & 0x1fu);
			}else{
				sAreaData[ area_no ].mClearBoss |= 1u << (int)(wk & 0x1fu);
			}
		}
		/// <summary>
		/// Replaces the area's whole cleared-boss mask.
		/// </summary>
		public static void SetU32ClearBoss(uint area_no, uint stage_w)
		{
            if (area_no >= ciAREA_MAX) return;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mClearBoss = stage_w;
			}else{
				sAreaData[ area_no ].mClearBoss = stage_w;
			}
		}
		public static void ResetClearBoss(uint area_no, uint stage_no)
		{
            if (area_no >= ciAREA_MAX) return;
            if (stage_no >= ciBOSS_MAX) return;
			uint wk = stage_no % 32u;

			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mClearBoss &= ~(1u << (int)(wk & 0x1fu));
			}else{
				sAreaData[ area_no ].mClearBoss &= ~(1u << (int)(wk & 0x1fu));
			}
		}

		//------------------------------------------------
		// ライフポイント管理
		public static bool CheckActPoint(int act_w)
		{
			if(act_w > sActPoint)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Life never goes below 0; when it would, act_w is cut to the points actually paid, so the
		/// timer only moves for those.
		/// </summary>
		public static void SubActPoint(int act_w)
        {
            int oldLife = sActPoint;
			sActPoint -= act_w;
			if(sActPoint < 0)
			{
				sActPoint = 0;
                act_w = oldLife;
			}
            sNetAction |= (uint)eNETACT.NETACT_ACT;
		    
            // Full life has no running timer, so a new one starts from now; otherwise the existing
            // one is pushed back. Example: life 4 with the timer at now+30, paying 2 gives life 2
            // and a timer at now+150.
            if(oldLife == ciACT_MAX){
                sActPointTimer = System.DateTime.Now.AddMinutes( ciLIFE_TIME * act_w );
            }else{
		        sActPointTimer = sActPointTimer.AddMinutes( ciLIFE_TIME * act_w );
            }
		}
		/// <summary>
		/// When adding would exceed ciACT_MAX, act_w is cut to the points actually gained: life 4
		/// plus 3 gives life 5 and pulls the timer back by 60 minutes, not 180.
		/// </summary>
		public static void AddActPoint(int act_w)
		{
            int oldLife = sActPoint;
			sActPoint += act_w;
			if(sActPoint > ciACT_MAX)
			{
                act_w = ciACT_MAX - oldLife;
				sActPoint = ciACT_MAX;
			}
            sNetAction |= (uint)eNETACT.NETACT_ACT;
		// Example: life 3 with the timer at now+120, adding 1 gives life 4 and a timer at now+60.
		sActPointTimer = sActPointTimer.AddMinutes( -ciLIFE_TIME * act_w );
        }

		/// <summary>
		/// Sets the count directly, with no cap and no pending flag.
		/// </summary>
		public static void SetItems(eITEMKIND kind_w, int cnt)
		{
			if(kind_w >= eITEMKIND.ITEM_KIND_MAX) return;

            if (sItems[(int)kind_w] != cnt) {
                sItems[(int)kind_w] = cnt;
            }
		}

		public static int GetItems(eITEMKIND kind_w)
		{
			if(kind_w >= eITEMKIND.ITEM_KIND_MAX) return 0;
			return sItems[ (int)kind_w ];
		}

		/// <summary>
		/// Adds to both the current count and the pending delta, each capped at 65535. Returns
		/// false when the count had to be capped, although the delta and NETACT_ADD are still
		/// updated.
		/// </summary>
		public static bool AddItems(eITEMKIND kind_w, int cnt=1)
		{
			bool b = false;
			if(kind_w >= eITEMKIND.ITEM_KIND_MAX) return false;
			
            sAddItems[ (int)kind_w ] += cnt;
			if(sAddItems[ (int)kind_w ] > ciITEM_HAVE_MAX)
			{
				sAddItems[ (int)kind_w ] = ciITEM_HAVE_MAX;
			}
			sItems[ (int)kind_w ] += cnt;
			if(sItems[ (int)kind_w ] > ciITEM_HAVE_MAX)
			{
				b= false;
				sItems[ (int)kind_w ] = ciITEM_HAVE_MAX;
			}else{
                b = true;
            }
            sNetAction |= (uint)eNETACT.NETACT_ADD;

            return b;
		}

		/// <summary>
		/// Fails without any change when fewer than cnt items are held; on success it records cnt
		/// in sSubItems and sets NETACT_SUB.
		/// </summary>
		public static bool SubItems(eITEMKIND kind_w, int cnt=1)
		{
			bool b = false;
			if(kind_w >= eITEMKIND.ITEM_KIND_MAX) return false;
			if(sItems[ (int)kind_w ] < cnt)
			{
                b = false;
			}else{
				sItems[ (int)kind_w ] -= cnt;
                sSubItems[(int)kind_w] += cnt;

                sNetAction |= (uint)eNETACT.NETACT_SUB;
				b=true;
			}

            return b;
		}

		/// <summary>
		/// 1 once SetUnlockFlag has run for the area in the current mode, 0 after InitAreaData.
		/// </summary>
		public static int GetUnlockFlag(int area_no)
		{
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				return sEvAreaData[ area_no ].mUnLocked;
			}
			return sAreaData[ area_no ].mUnLocked;
		}

		public static void SetUnlockFlag(int area_no)
		{
			if (sGameSubMode == eGAMESUBMODE.CHALLENGE_EVENT)
			{
				sEvAreaData[ area_no ].mUnLocked = 1;
			}else{
				sAreaData[ area_no ].mUnLocked = 1;
			}
		}

		/// <summary>
		/// Sets the ID's bit in the owned set and in the pending delta, and marks NETACT_ADD so the
		/// addition is reported.
		/// </summary>
		public static void SetSaveSelableID(ushort pl_id)
		{
			uint n		= (uint)pl_id >> 5;
			uint b		= pl_id % 32u;

			sPlBit[ n ]		|= 1u << (int)b;
			sAddPlBit[ n ]	|= 1u << (int)b;

            sNetAction |= (uint)eNETACT.NETACT_ADD;
		}

		/// <summary>
		/// Returns the ID's bit mask value, 0 when not owned.
		/// </summary>
		public static uint GetSaveSelableID(ushort pl_id)
		{
			uint n		= (uint)pl_id >> 5;
			uint b		= pl_id % 32u;

			return (sPlBit[ n ] & ( 1u << (int)b ));
		}

		/// <summary>
		/// Example: prize 33 sets word 1, bit 1.
		/// </summary>
		public static void SetWinPrize(int ix)
		{
			uint n = (uint)ix >> 5;
			uint b = (uint)ix % 32u;

			sGetWinPrize[ n ] |= 1u << (int)(b & 0x1fu);
		}

		public static uint GetWinPrize(int ix)
		{
			uint n = (uint)ix >> 5;
			uint b = (uint)ix % 32u;

			return (sGetWinPrize[ n ] & ( 1u << (int)b ));
		}

		/// <summary>
		/// Counts prizes held in an unbroken run from index 0 and stops at the first gap: bits 0, 1
		/// and 3 give 2.
		/// </summary>
		public static int CountWinPrize()
		{
			uint n, b;
			int cnt = 0;
            for (uint i = 0; i < ciVSPRIZE_MAX; i++)
            {
                n = i >> 5;
                b = i % 32u;
                if( (sGetWinPrize[ n ] & ( 1u << (int)b )) != 0 )
                {
                    cnt ++;
                }else{
                    break;
                }
            }
			return cnt;
		}
        
        //----------------------------------
        // time log lifetime
        private void LifeRecoveryCheck()
        {
            DateTime n1 = DateTime.Now;
            DateTime n2;
            int actTmp = sActPoint;
            if (sActPoint < ciACT_MAX)
            {
                if (DateTime.Now > sActPointTimer)
                {
                    sActPoint = ciACT_MAX;
                }else{
                    for (int i = 0; i < ciACT_MAX - sActPoint; i++)
                    {
						n2 = sActPointTimer.AddMinutes( -1 * i * ciLIFE_TIME );
                        if (n2 < n1)
                        {
                            actTmp = ciACT_MAX - i;
                            break;
                        }
                    }
                    // If no step has passed yet, actTmp still holds the starting life, which
                    // leaves life unchanged.
                    sActPoint = actTmp;
                }
            }
        }

        //System Timeでの定時確認
        public static void LifeIrregularCheck()
        {
            DateTime n1 = DateTime.Now;
            DateTime n2;
            int actTmp = 0;
            if (n1 < sActPointTimer)
            {
				for (int i = 0; i < ciACT_MAX - sActPoint; i++)
                {
					n2 = sActPointTimer.AddMinutes( -1 * i * ciLIFE_TIME );
                    if (n2 < n1)
                    {
						actTmp = ciACT_MAX - i;
                        break;
                    }
                }
                sActPoint = actTmp;
            }
        }

        //ライフ最大にした時のリカバリタイム強制リセット
        public static void RecoverTimeReset()
        {
            // Number of missing points, kept between 0 and ciACT_MAX.
            int heal = ciACT_MAX - sActPoint;
            if(heal > ciACT_MAX) heal = ciACT_MAX;
            if(heal < 0) heal = 0;

            // Offset between sNet.mServerDateTime and the local clock in UTC; adding it to local
            // now puts the timer on the server's clock before the recovery time is added.
            TimeSpan ts = sNet.mServerDateTime.Subtract(System.TimeZoneInfo.ConvertTimeToUtc(DateTime.Now));
            sActPointTimer = DateTime.Now.Add(ts);
			// Example: life 3 gives heal 2, so the timer ends 120 minutes after the server-aligned
			// now.
			sActPointTimer = sActPointTimer.AddMinutes( heal * ciLIFE_TIME );
        }
		
		//******************************************
		// ダミー送信用に差分をクリアする
		public static void InitAddItems()
		{
			for (int i = 0; i < (int)eITEMKIND.ITEM_KIND_MAX; i++)
			{
				sAddItems[i] = 0;
			}
            for(int i=0; i<ciPLIDWK_MAX/32; i++)
			{
				sAddPlBit[i] = 0u;
			}
			sAddSingleCount			= 0;
			sAddVSFriendCount		= 0;
			sAddChallengeCount		= 0;
			sAddReqCount			= 0;
			sAddTotalWin			= 0;

            sNetAction &= ~((uint)eNETACT.NETACT_ADD);
		}

        //******************************************
		// ダミー送信用に差分をクリアする
		public static void InitSubItems()
		{
			for(int i=0; i<(int)eITEMKIND.ITEM_KIND_MAX; i++)
			{
				sSubItems[ i ] = 0;
			}
            sNetAction &= ~((uint)eNETACT.NETACT_SUB);
						
		}
        
		private void Update()
		{
			// ゲームレイヤーを管理
			switch( sRNo[ (int)eRNO.BOOT ] )
			{
			case eRNO.BOOT:
				if( sRNo[ (int)eRNO.MOVE ] == eRNO.INIT )
				{
					ReleaseManager();
					BootManager.Create();
				}
				break;
			case eRNO.MENU:
				if( sRNo[ (int)eRNO.MOVE ] == eRNO.INIT )
				{
					ReleaseManager();
					MenuManager.Create();
					// The banner is created when entering the menu in any game mode but CHALLENGE,
					// and deleted when entering the game layer.
					if(sGameMode != SysManager.eGAMEMODE.CHALLENGE)
					{
                    CreateBanner();
					}
				}
				// Life recovery is recomputed every frame while in the menu layer.
				LifeRecoveryCheck();
				break;
			case eRNO.GAME:
				if( sRNo[ (int)eRNO.MOVE ] == eRNO.INIT )
				{
					ReleaseManager();
					GameManager.Create();
                    DeleteBanner();
				}
				break;
			case eRNO.DEBUG:
				if( sRNo[ (int)eRNO.MOVE ] == eRNO.INIT )
				{
					ReleaseManager();
					DebugMenuManager.Create();
				}
				break;
			case eRNO.LOGIN:
				if( sRNo[ (int)eRNO.MOVE ] == eRNO.INIT )
				{
					ReleaseManager();
					LoginMenuManager.Create();
				}
				break;
			}
            // Runs every frame whatever the layer, so sNet must exist, which Start ensures.
            sNet.AddServerTime();
		}

        /// <summary>
        /// Sets the target layer and the rebuild flag together; passing INIT as r1 makes the next
        /// Update rebuild that layer.
        /// </summary>
        public static void SetRNo(eRNO r0, eRNO r1)
        {
            sRNo[ (int)eRNO.BOOT ]	= r0;
            sRNo[ (int)eRNO.MOVE ]	= r1;
        }

		/// <summary>
		/// Does nothing when no manager is held. Otherwise it destroys the manager, empties
		/// SoundManager.sSEList and asks Unity to unload assets no longer referenced.
		/// </summary>
		public static void ReleaseManager()
		{
			if (sManager != null)
			{
				Destroy(sManager);
				sManager = null;
                SoundManager.sSEList.Clear();

                Resources.UnloadUnusedAssets();
			}
		}

		public static bool IsPause()
		{
			return (sPause & ePAUSESTATUS.PAUSE) == ePAUSESTATUS.PAUSE;
		}
		public static bool IsPauseVisible()
		{
			return (sPause & ePAUSESTATUS.VISIBLE) == ePAUSESTATUS.VISIBLE;
		}
		/// <summary>
		/// Clears the PAUSE bit and then sets it if v is true, leaving VISIBLE unchanged.
		/// </summary>
		public static void SetPause(bool v)
		{
			sPause = (ePAUSESTATUS)(((int)sPause & ~(int)ePAUSESTATUS.PAUSE) | (v ? (int)ePAUSESTATUS.PAUSE : 0));
		}
		/// <summary>
		/// Same as SetPause, but for the VISIBLE bit.
		/// </summary>
		public static void SetPauseVisible(bool v)
		{
			sPause = (ePAUSESTATUS)(((int)sPause & ~(int)ePAUSESTATUS.VISIBLE) | (v ? (int)ePAUSESTATUS.VISIBLE : 0));
		}

		/// <summary>
		/// Values c of 0 or less are ignored. Both combo counters are capped at 9999, the combo
		/// timer always restarts, and the re-combo timer restarts only once the re-combo count
		/// reaches 2.
		/// </summary>
		public static void AddCombo(int p, int c)
		{
			if(c <= 0) return;
			sPlayer[p].miCombo += c;
			if(sPlayer[p].miCombo > 9999) sPlayer[p].miCombo = 9999;
			sPlayer[p].miComboTime = ciLIFE_TIME;
			sPlayer[p].miReCombo += c;
			if(sPlayer[p].miReCombo > 9999) sPlayer[p].miReCombo = 9999;
            if (sPlayer[p].miReCombo >= 2)
            {
                sPlayer[p].miReComboTime = ciLIFE_TIME;
            }
		}

        //------------------------------------------------
        // データ更新
        public static void AddScore( int v )
        {
            // Clamping the addend first keeps the sum within int range: at most 99,999,999 +
            // 99,999,999 = 199,999,998.
            if( v > 99999999 )
            {
                v = 99999999;
            }else if(v < -99999999){
                v = -99999999;
            }
            sScore += v;
            // The stored score stays between 0 and 99,999,999.
            if( sScore > 99999999 )
            {
                sScore = 99999999;
            }else if( sScore < 0 ){
                sScore = 0;
            }
        }
		
	/// <summary>
	/// True when no banner exists; otherwise the banner's IsLoad result.
	/// </summary>
	public static bool IsLoadBanner()
		{
			if (sAdmobBanner!=null)

				return sAdmobBanner.IsLoad();
			else
			return true;
		}
		
		public static AdmobBanner		sAdmobBanner = null;

		/// <summary>
		/// Creates at most one banner; later calls while one exists do nothing.
		/// </summary>
		public static void CreateBanner()
	{
			if (sAdmobBanner==null)
			{
			GameObject go = Instantiate(Resources.Load("Common/Prefabs/AdmobBanner"))as GameObject;
			sAdmobBanner = go.GetComponent<AdmobBanner>();
			}
			
	}
	/// <summary>
	/// Destroys the banner's whole object and clears the reference so CreateBanner can make a new
	/// one.
	/// </summary>
	public static void DeleteBanner()
	{
			if (sAdmobBanner!=null)
			{
				Destroy(sAdmobBanner.gameObject);
				sAdmobBanner = null;
			}

	}

    public static int sRewardCount = 0;
    public static int sInterstitialCount = 0;
    public static bool sBackDisable = false;
    
    /// <summary>
    /// 1024 until Start replaces it with the device value.
    /// </summary>
    public static int sHardMemorySize = 1024;

		//------------------------------------------------
		// データ構造
		public struct CHALLENGEEXINFO
		{
			public int		mExist;
			public int		miSecret;
			public uint		muiClear;
			public uint		muiClearPtr;
			public uint		muiPlSet0;
			public uint		muiPlSet0Ptr;
			public uint		muiPlSet1;
			public uint		muiPlSet1Ptr;
		}

		public struct CHALLENGEINFO
		{
			public ePlID	miEmID;
			public int		mKind;
			public int		mAct;
			public int		miDiffIndex;
			public int		miEmType;
			public uint		muiClear;
			public uint		muiClearPtr;
			public int		miTime;
			public uint		muiPlSet0;
			public uint		muiPlSet0Ptr;
			public uint		muiPlSet1;
			public uint		muiPlSet1Ptr;
			public uint		muiEmSet0;
			public uint		muiEmSet0Ptr;
			public uint		muiEmSet1;
			public uint		muiEmSet1Ptr;
			public int		miUnLock;
		}

		/// <summary>
		/// Saved progress of one area: mStage and mClearStage are 8-word bitsets of opened and
		/// cleared stages, mEx, mBoss and mClearBoss are 32-bit masks, mUnLocked is 0 or 1, and
		/// mLockFriends has 3 name slots that are empty when free.
		/// </summary>
		public struct CHLNG_SAVE
		{
			public uint[]	mStage;
			public uint[]	mClearStage;
			public uint		mEx;
			public uint		mBoss;
			public uint		mClearBoss;
			public int		mUnLocked;
			public string[]	mLockFriends;
		}

		public struct EVENTENEMYINFO
		{
			public int		mId;
			public int		mType;
			public int		mAI;
			public int		mNando;
			public uint		mHP;
			public uint		mAttack;
			public uint		mDefence;
			public uint		mSpeed;
		}

		public struct EVENTITEMINFO
		{
			public int		mId;
			public int[]	mKind;
			public int[]	mCount;
		}

		public struct EVENTLISTINFO
		{
			public int		mEventNo;
			public int		mEventType;
			public DateTime	mStartTime;
			public DateTime	mEndTime;
			public string	mEventName;
			public string	mEventInfo;
		}

		public struct EVENTMASSINFO
		{
			public int		mMassId;
			public int		mUseActionPoint;
			public int		mUseEventItem;
			public uint		mClearCondition;
			public uint		mClearParam;
			public int		mTimeLimit;
		}

		public struct PUIINFO
		{
			public ePlID	miPlID;
			public int		miHP;
			public int		miHPMax;
			public int		miSpGauge;
			public int		miWin;
			public int		miCombo;
			public int		miComboTime;
			public int		miReCombo;
			public int		miReComboTime;
			public int		miAT;
			public int		miInvinTime;
		}

		[Flags]
		public enum eCRULE : uint
		{
			WIN_____	= 0u,
			HIT_____	= 0x00001000u,
			FINISH__	= 0x00002000u,
			TM_REST_	= 0x00004000u,
			ROUNDS__	= 0x00008000u,
			NO_MISS_	= 0x00010000u,
			RULE_006	= 0x00020000u,
			RULE_007	= 0x00040000u,
			RULE_008	= 0x00080000u,
			RULE_009	= 0x00100000u,
			ACTLIMIT	= 0x00200000u,
			INC_HP__	= 0x00400000u,
			INC_ATK_	= 0x00800000u,
			INC_____	= 0x01000000u,
			CHAR_ID_	= 0x02000000u,
			RULE_015	= 0x04000000u,
			RULE_016	= 0x08000000u,
			RULE_017	= 0x10000000u,
			RULE_018	= 0x20000000u,
			RULE_019	= 0x40000000u,
			RULE_020	= 0x80000000u,
		}

		public enum ePlNO
		{
			NO_2P	= 1,
		}

		public enum eGAMEMODE
		{
			SINGLE		= 0,
			VS			= 1,
			CHALLENGE	= 2,
		}

		public enum eGAMESUBMODE
		{
			VS_COM				= 0,
			VS_FRIEND			= 1,
			CHALLENGE_NORMAL	= 2,
			CHALLENGE_EVENT		= 3,
		}

		public enum eITEMKIND
		{
			ITEM_VSMODE		= 0,
			ITEM_AD_OFF		= 1,
			ITEM_UNLOCK		= 2,
			ITEM_LIFE__		= 3,
			ITEM_ATK_0_		= 4,
			ITEM_GUARD0		= 5,
			ITEM_TIME_0		= 6,
			ITEM_LIFE_1		= 7,
			ITEM_08____		= 8,
			ITEM_09____		= 9,
			ITEM_10____		= 10,
			ITEM_11____		= 11,
			ITEM_12____		= 12,
			ITEM_13____		= 13,
			ITEM_14____		= 14,
			ITEM_15____		= 15,
			/// <summary>
			/// Sizes the four item arrays (16 kinds); item methods reject any kind at or above it.
			/// </summary>
			ITEM_KIND_MAX	= 16,
		}

		[Flags]
		public enum eNETACT : uint
		{
			NETACT_ADD	= 1u,
			NETACT_SUB	= 2u,
			NETACT_ACT	= 4u,
			NETACT_HIS	= 8u,
		}

		[Flags]
		public enum ePAUSESTATUS
		{
			PAUSE	= 1,
			VISIBLE	= 2,
		}

		public enum ePlID
		{
			ID_BIMAX_FLAME	= 0,
			ID_BIMAX_STORM	= 1,
			ID_BIMAX_EARTH	= 2,
			ID_BIMAX_MAGNT	= 3,
			ID_BIMA_______	= 4,
			ID_AZAZEL_____	= 5,
			ID_IRONMASK_RE	= 6,
			ID_IRONMASK___	= 7,
			ID_EVIL_TORGA_	= 8,
			ID_TORGA______	= 9,
			ID_TORGA_ICE__	= 10,
			ID_KRANION_0__	= 11,
			ID_KRANION_1__	= 12,
			ID_KRANION_2__	= 13,
			ID_BACHYURA___	= 14,
			ID_AZELLOT____	= 15,
			ID_KARAX______	= 16,
			ID_ZACROS_____	= 17,
			ID_ZOIK_______	= 18,
			ID_PROTEUS____	= 19,
			ID_RAFFLESIAN_	= 20,
			ID_GUIRO______	= 21,
			ID_MAGNA______	= 22,
			ID_NERMEAN____	= 23,
			ID_DRACONER___	= 24,
			ID_PL0025_____	= 25,
			ID_PL0026_____	= 26,
			ID_PL0027_____	= 27,
			ID_PL0028_____	= 28,
			ID_PL0029_____	= 29,
			ID_PL0030_____	= 30,
			ID_PL0031_____	= 31,
			ID_PL0032_____	= 32,
			ID_PL0033_____	= 33,
			ID_PL0034_____	= 34,
			ID_PL0035_____	= 35,
			ID_PL0036_____	= 36,
			ID_PL0037_____	= 37,
			ID_BIMAX_FLM_2	= 38,
			ID_PL0039_____	= 39,
			ID_PL0040_____	= 40,
			ID_PL0041_____	= 41,
			ID_PL0042_____	= 42,
			ID_PL0043_____	= 43,
			ID_PL0044_____	= 44,
			ID_PL0045_____	= 45,
			ID_PL0046_____	= 46,
			ID_PL0047_____	= 47,
			ID_PL0048_____	= 48,
			ID_PL0049_____	= 49,
			ID_PL0050_____	= 50,
			ID_MAX________	= 51,
			ID_QUESTION___	= 999,
		}

		[Flags]
		public enum eRESULT
		{
			RESET	= 0,
			WIN1P	= 1,
			WIN2P	= 2,
			PERFECT	= 8,
		}

		/// <summary>
		/// BOOT to LOGIN are layer values for slot 0 of sRNo, while INIT and MOVE reuse 0 and 1 as
		/// slot indexes and as the rebuild flag.
		/// </summary>
		public enum eRNO
		{
			BOOT	= 0,
			MENU	= 1,
			GAME	= 2,
			DEBUG	= 3,
			LOGIN	= 4,
			INIT	= 0,
			MOVE	= 1,
		}

		[Flags]
		public enum eTUTO : uint
		{
			TUTO_NO	= 0u,
			TUTO_00	= 1u,
			TUTO_01	= 2u,
			TUTO_02	= 4u,
			TUTO_03	= 8u,
			TUTO_04	= 16u,
			TUTO_05	= 32u,
			TUTO___	= 64u,
		}

		public enum eUSEITEM
		{
			USE_ATTACK	= 0,
			USE_TIME__	= 1,
			USE_MUTEKI	= 2,
			/// <summary>
			/// Sizes sUseItem.
			/// </summary>
			USE_MAX___	= 3,
		}

}
