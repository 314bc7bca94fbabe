/*
 * Builds each frame's pad state for two slots as bit masks. Touch buttons OR direction bits (0–3)
 * and action bits (4–7) into sGamePad_Press. GameIO.Update turns these presses into trigger and
 * release masks, and LateUpdate clears the presses for the next frame. In VS friend mode the local
 * mask is also queued and sent over Bluetooth in text batches, and received batches fill the
 * opponent's queue. A frame is committed only once both queues hold data, so both devices step
 * through the same inputs. Because LateUpdate zeroes the presses, they reach GameIO.Update only if
 * the button components' Update runs before it in the same frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameIO : MonoBehaviour
{
		/// <summary>
		/// isSendReady refuses new input once the local queue holds more than this many frames, so
		/// at most 9 uncommitted local frames are held.
		/// </summary>
		private const int SENDOFFSET_MAX = 8;
		/// <summary>
		/// Threshold both queues must exceed before the first commit, and again after any frame
		/// where either queue ran dry, so play resumes only with more than 4 frames queued on each
		/// side.
		/// </summary>
		private const int RECVOFFSET_FIRST = 4;
		/// <summary>
		/// Local frames packed into each outgoing message; the receiver decodes exactly two input
		/// fields, so this value and its receive loop must match.
		/// </summary>
		private const int SENDBUFFER_SIZE = 2;
		/// <summary>
		/// Local masks waiting for the next message; each send drains it completely.
		/// </summary>
		Queue<int> mGamePad_SendBuffer;
	

		/// <summary>
		/// Action flags use bits 4–7, so they share one int with the PAD direction bits 0–3.
		/// </summary>
		public enum BUTTON {
				BUTTON_PUNCH	= 1 << 4,
				BUTTON_KICK		= 1 << 5,
				BUTTON_EX			= 1 << 6,
				BUTTON_SP			= 1 << 7,
				BUTTON_MAX,
		}
		/// <summary>
		/// Adding BUTTON_NO_OFFSET to an index gives the bit position of the matching BUTTON flag,
		/// e.g. BUTTON_NO_KICK 1 + 4 = 5, and 1 &lt;&lt; 5 is BUTTON_KICK.
		/// </summary>
		public enum BUTTON_NO {
				BUTTON_NO_PUNCH = 0,
				BUTTON_NO_KICK	= 1,
				BUTTON_NO_EX		= 2,
				BUTTON_NO_SP		= 3,

				BUTTON_NO_OFFSET = 4,

				BUTTON_NO_MAX,
		}

		public enum PAD {
				PAD_U		= 1 << 0,
				PAD_L		= 1 << 1,
				PAD_D		= 1 << 2,
				PAD_R		= 1 << 3,

				PAD_MAX,
		}
		/// <summary>
		/// Bit positions of the PAD flags.
		/// </summary>
		public enum PAD_NO {
				PAD_NO_U = 0,
				PAD_NO_L = 1,
				PAD_NO_D = 2,
				PAD_NO_R = 3,

				PAD_NO_MAX,
		}

		/// <summary>
		/// Per-slot masks indexed by pad ID: Press is the bits held this frame, Trigger the bits
		/// newly set since the last frame, Release the bits newly cleared.
		/// </summary>
		static public int[] sGamePad_Press = new int[2];
		static public int[] sGamePad_Release = new int[2];
		static public int[] sGamePad_Trigger = new int[2];
		/// <summary>
		/// Press values from the previous processed frame, used to derive Trigger and Release.
		/// </summary>
		private int[] sGamePad_PressOld = new int[2];
		 
		/// <summary>
		/// Per-slot queues of masks awaiting commit in network play; Update feeds the local slot
		/// and received messages feed the enemy slot.
		/// </summary>
		private Queue<int>[] mGamePad_Network = new Queue<int>[2];

		private BluetoothManager mBluetoothManager;

		/// <summary>
		/// Slot the local touch buttons write to; in VS friend mode the server takes 0 and the
		/// client 1.
		/// </summary>
		static public int sGamePad_PadID = 0;
		static public int sEnemyPad_PadID = 1;
		/// <summary>
		/// Count each network queue must exceed before a frame is committed: RECVOFFSET_FIRST while
		/// refilling, 0 once inputs are flowing.
		/// </summary>
		private int mNetworkPad_RecvFirstOffset;
		/// <summary>
		/// True only in frames whose network inputs were committed during this Update.
		/// </summary>
		public static bool sNetworkPad_Syncronize = false;

		/// <summary>
		/// Counts of messages sent and frames committed; both are reset when a network match
		/// starts.
		/// </summary>
		public static int sNetworkPad_SendCounter = 0;
		public static int sNetworkPad_RecvCounter = 0;

		/// <summary>
		/// Gate for applying the received position to the enemy player; this class only reads it.
		/// </summary>
		static public bool sNetworkPos_Syncronize = false;

		static string[] sPadKeyTbl = {
		"P1_L_CROSSBUTTON_H","P1_L_CROSSBUTTON_V","P1_R_BUTTON_UP","P1_R_BUTTON_DOWN","P1_R_BUTTON_LEFT","P1_R_BUTTON_RIGHT",
		"P2_L_CROSSBUTTON_H","P2_L_CROSSBUTTON_V","P2_R_BUTTON_UP","P2_R_BUTTON_DOWN","P2_R_BUTTON_LEFT","P2_R_BUTTON_RIGHT",
};
		
		// ローカルで使用するもの
		private void Start()
		{
				int i;

				// The mask arrays are static, so this clears any values left by an earlier
				// instance; the per-slot queues are created here.
				for(i=0;i<2;i++)
				{
						sGamePad_Press[i] = 0;
						sGamePad_Release[i] = 0;
						sGamePad_Trigger[i] = 0;
						sGamePad_PressOld[i] = 0;
						mGamePad_Network[i] = new Queue<int>();
				}
			
				mGamePad_SendBuffer = new Queue<int>();

				// Subscribes to the static receive event only once; OnDestroy removes the handler.
				if(mBluetoothManager == null)
				{
						mBluetoothManager = BluetoothManager.Instance;
						BluetoothManager.onBluetoothReceiveMessageEvent += onBluetoothReceiveMessage;
				}
				
				if(SysManager.sGameMode == SysManager.eGAMEMODE.VS && SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND)
				{
						// XOR with 1 selects the other slot: 0 gives 1 and 1 gives 0.
						sGamePad_PadID = mBluetoothManager.isServer() ? 0:1;
						sEnemyPad_PadID = sGamePad_PadID ^ 1;
						
						// A new match must queue more than RECVOFFSET_FIRST frames on both sides
						// before any input is committed.
						mNetworkPad_RecvFirstOffset = RECVOFFSET_FIRST;
						sNetworkPad_SendCounter = sNetworkPad_RecvCounter = 0;

				}else {
						// Outside network play only the local pad ID is reset; sEnemyPad_PadID
						// keeps its current value.
						sGamePad_PadID = 0;
				}
		
		}

		// Update is called once per frame
		void Update () {
				int i;
		
				// ネットワークの場合のローカルとリモートの通信
				if(SysManager.sGameMode == SysManager.eGAMEMODE.VS && SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND)
				{
						// Cleared first so it stays false in any frame that returns early below.
						sNetworkPad_Syncronize = false;

						// 自分の入力をキューに積み、まとめて相手に送信する
						if(isSendReady()){
							
								// The same mask goes into the local commit queue and the send
								// buffer, so both devices commit the same frame sequence for this
								// slot.
								int nextpress = sGamePad_Press[GameIO.sGamePad_PadID];
								mGamePad_Network[sGamePad_PadID].Enqueue(nextpress);
								mGamePad_SendBuffer.Enqueue(nextpress);
				
								// Message layout is 'I', one comma-separated field per buffered
								// frame, then the sender's x position; e.g. frames U+P and nothing
								// with x 1.5 give "I,UP,,1.5".
								if(mGamePad_SendBuffer.Count >= SENDBUFFER_SIZE){
								
										string strMessage = 'I' +",";

										int loop = mGamePad_SendBuffer.Count;
										for(int j=0;j<loop;j++){
												
												nextpress = mGamePad_SendBuffer.Dequeue();
												
												// Each set bit adds a fixed letter in the order U D
												// L R P K E S; a frame with no bits leaves its field
												// empty.
												if((nextpress & (int)PAD.PAD_U)!=0)
												{
														strMessage+="U";   
												}
												if((nextpress & (int)PAD.PAD_D)!=0)
												{
														strMessage+="D";
												}
												if((nextpress & (int)PAD.PAD_L)!=0)
												{
														strMessage+="L";
												}
												if((nextpress & (int)PAD.PAD_R)!=0)
												{
														strMessage+="R";
												}
												if((nextpress & (int)BUTTON.BUTTON_PUNCH)!=0)
												{
														strMessage+="P";
												}
												if((nextpress & (int)BUTTON.BUTTON_KICK)!=0)
												{
														strMessage+="K";
												}
												if((nextpress & (int)BUTTON.BUTTON_EX)!=0)
												{
														strMessage+="E";
												}
												if((nextpress & (int)BUTTON.BUTTON_SP)!=0)
												{
														strMessage+="S";
												}
												
												if(strMessage.Length == 0){
														strMessage+="N";
												}
												
												strMessage+=",";
										}
										
										// The local player's x is sent, or 0 when there is no
										// player; the receiver ignores 0.
										float posx = 0;
										if(GameManager.soPlayer != null)
										{
												Player player = GameManager.soPlayer[sGamePad_PadID];
												if(player != null){
														posx = player.mPos.x;
												}
										}

										// The invariant culture keeps '.' as the decimal
										// separator, so it never collides with the comma field
										// separator and matches the receiver's parse.
										strMessage += posx.ToString(System.Globalization.CultureInfo.InvariantCulture);
										
										mBluetoothManager.sendMessage(strMessage);
										
										sNetworkPad_SendCounter++;
								}
								
						}
								
						// 受信データはキューのオフセットがある程度積み重ねられないと、値を更新できないようにしている。
						if(mGamePad_Network[sGamePad_PadID].Count > mNetworkPad_RecvFirstOffset 
								&& mGamePad_Network[sEnemyPad_PadID].Count > mNetworkPad_RecvFirstOffset)
						{
								// 二人の入力情報確定
								sGamePad_Press[sGamePad_PadID] = mGamePad_Network[sGamePad_PadID].Dequeue();
								// One frame is taken from each queue together, so both slots
								// advance by the same number of frames.
								sGamePad_Press[sEnemyPad_PadID] = mGamePad_Network[sEnemyPad_PadID].Dequeue();
								// After a commit, the next frame only needs both queues to be
								// non-empty; the larger threshold returns only after a stall.
								mNetworkPad_RecvFirstOffset = 0;
								sNetworkPad_RecvCounter++;
						}else {
								// A stall returns before the trigger/release step, so Trigger,
								// Release and PressOld keep their previous values this frame.
								mNetworkPad_RecvFirstOffset = RECVOFFSET_FIRST;
								return;
						}
						
						sNetworkPad_Syncronize = true;
				}


				// 入力データの整理　ネットワークが有効の場合は上記の更新後で再度処理
				for(i=0;i<2;i++)
				{
						// Trigger keeps bits pressed now but not before, and Release keeps bits
						// pressed before but not now; e.g. old U (0001) and new U+L (0011) give
						// Trigger 0010 and Release 0000.
						sGamePad_Trigger[i] = (sGamePad_Press[i] & ~sGamePad_PressOld[i]);
						sGamePad_Release[i] = (~sGamePad_Press[i] & sGamePad_PressOld[i]);
						
						sGamePad_PressOld[i] = sGamePad_Press[i];
				}
		}
	
		/// <summary>
		/// Clears every press after all Updates, so the touch buttons must rebuild the masks from
		/// scratch each frame.
		/// </summary>
		private void LateUpdate()
		{
				int i;
				
				// ボタンの入力をクリアして、NGUIボタンイベント側から格納する方式
				for(i=0;i<2;i++)
				{
						sGamePad_Press[i] = 0;
				}
		}

		// メッセージをうけとり格納
		private void onBluetoothReceiveMessage (string message)
		{
				// Only messages starting with 'I' carry input; all others are ignored.
				if(message[0] != 'I')	{
						return;
				}
			
				// Field 1 and field 2 are the sender's two buffered frames, and field 3 is its x
				// position.
				string[] subs = message.Split(new char[]{','});
				int i, j;
				
				for(i=0;i<2;i++)
				{
						int keycode = 0;
					
						// Letters are ORed into the mask. 'N' clears everything decoded so far in
						// that field, and unknown letters are skipped.
						for(j=0;j<subs[i+1].Length;j++)
						{
								switch(subs[i+1][j])
								{
								case 'U':
										keycode |= (int)PAD.PAD_U;
										break;
								case 'D':
										keycode |= (int)PAD.PAD_D;
										break;
								case 'L':
										keycode |=(int)PAD.PAD_L;
										break;
								case 'R':
										keycode |=(int)PAD.PAD_R;
										break;
								case 'P':
										keycode |=(int)BUTTON.BUTTON_PUNCH;							
										break;
								case 'K':
										keycode |=(int)BUTTON.BUTTON_KICK;
										break;
								case 'E':
										keycode |=(int)BUTTON.BUTTON_EX;
										break;
								case 'S':
										keycode |=(int)BUTTON.BUTTON_SP;
										break;
								case 'N':
										keycode= 0;
										break;
								}
						}
						// Decoded frames go to the enemy slot in the order they were sent.
						mGamePad_Network[sEnemyPad_PadID].Enqueue(keycode);
				}
				
				// 相手の位置を同期
				if(subs.Length > 3)
				{
						// float.Parse uses the invariant culture, matching how the sender
						// formats the position.
						float tarPosX = float.Parse(subs[3], System.Globalization.CultureInfo.InvariantCulture);
						// float.Parse above runs even when syncing is off and throws
						// FormatException on a non-numeric field; the result is applied only while
						// sNetworkPos_Syncronize is set.
						if(GameManager.soPlayer != null && sNetworkPos_Syncronize)
						{
								Player player = GameManager.soPlayer[sEnemyPad_PadID];
								if(player != null)
								{	
									// Zero is the sender's no-player value, so it never moves the
									// enemy; mAttackData.mOldPushPos.x is set to the same x.
									if(tarPosX != 0)
									{
											player.mPos.x = tarPosX;
											player.mAttackData.mOldPushPos.x = tarPosX;
									}

								}
						}
				}
		}


		private bool isSendReady()
		{
				// Above SENDOFFSET_MAX queued frames, Update skips queueing and sending, so the
				// local input of that frame is neither committed nor sent.
				if(mGamePad_Network[sGamePad_PadID].Count > SENDOFFSET_MAX){
						return false;
				}
				
				return true;
		}
		
		private void OnDestroy(){
				// Unsubscribes only if Start subscribed, so the static event keeps no handler for
				// a destroyed object.
				if (mBluetoothManager != null) {
						BluetoothManager.onBluetoothReceiveMessageEvent -= onBluetoothReceiveMessage;
						mBluetoothManager = null;
				}
		}
}

/* BUTTON:NGUIのボタンゲームIO */
public class GameIO_AttackButton : MonoBehaviour
{
		/// <summary>
		/// Selects this button's bit in sButtonDisable and, after the offset, in the press mask.
		/// </summary>
		[SerializeField]
		private GameIO.BUTTON_NO	IdNo;

    /// <summary>
    /// Camera whose screen rays are cast against the button colliders.
    /// </summary>
    public	Camera  NguiCamera;

		private UISprite				mSprite;
		private string					mNormal;
		private string					mPressed;
		private string					mDisable;

		void Start()
		{
				// Pressed and disabled looks use the starting sprite name plus "_press" or
				// "_disable".
				mSprite = GetComponent<UISprite>();
				mNormal = mSprite.spriteName;
				mPressed = mNormal+"_press";
				mDisable = mNormal+"_disable";
		}

		private void Update()
		{
				int i;
				int fp = -1;
	
				bool bDisable = false;
				// The SP button shows as disabled and registers nothing while the gauge holds less
				// than one full unit, because integer division rounds it down to 0.
				if( IdNo == GameIO.BUTTON_NO.BUTTON_NO_SP){
						int sp = SysManager.sPlayer[GameIO.sGamePad_PadID].miSpGauge / GameManager.ciPLAYERSPGAUGEONE ;
						if(sp == 0){
							mSprite.spriteName = mDisable;
							bDisable = true;
						}
				}

				// In challenge mode, a set bit (1 << IdNo) in sButtonDisable greys the button and
				// returns before any hit test; otherwise the tint goes back to white.
				if(SysManager.sGameMode == SysManager.eGAMEMODE.CHALLENGE && SysManager.sButtonDisable != 0 && (SysManager.sButtonDisable & (1<<(int)IdNo)) != 0){
						mSprite.color = Color.gray;
						return;
				}else {
						mSprite.color = Color.white;
				}
				
				if(bDisable){
						return;
				}

				// Stops at the first touch that lands on this button; mouse button 0 is checked
				// only when there are no touches.
				for (i=0;i<Input.touchCount;i++)
				{
						if((fp = checkHit(Input.touches[i].position))!= -1){
								break;
						}
				}
				
				if (Input.touchCount == 0 && Input.GetMouseButton (0))
				{
						fp = checkHit(Input.mousePosition);
				}
				
				if(fp != -1){
						// ORs the button's bit into the local slot; e.g. PUNCH gives fp 4, which
						// sets 1 << 4, the BUTTON_PUNCH flag. The & 31 keeps the shift inside an
						// int.
						GameIO.sGamePad_Press[GameIO.sGamePad_PadID] |= (1<<(fp & 31));
						mSprite.spriteName = mPressed;
				}else {
						mSprite.spriteName = mNormal;
				}
		}
		
		private int checkHit(Vector2 pos)
		{
				RaycastHit	hit;
				GameIO_AttackButton _GameIO_AttackButton;
				
				Ray ray = NguiCamera.ScreenPointToRay( pos );
				
				// A hit counts when the first collider struck carries a GameIO_AttackButton with
				// the same IdNo; the result is IdNo + BUTTON_NO_OFFSET, or -1 for no hit.
				if (Physics.Raycast (ray, out hit)) {
						_GameIO_AttackButton = hit.collider.GetComponent<GameIO_AttackButton>();
						if(_GameIO_AttackButton != null){
								if( _GameIO_AttackButton.IdNo == IdNo){
										return (int)_GameIO_AttackButton.IdNo+(int)GameIO.BUTTON_NO.BUTTON_NO_OFFSET;
								}
						}
				}
				
				return -1;
		}
}


/* BUTTON:NGUIのボタンゲームIO */
public class GameIO_MoveButton : MonoBehaviour
{
		/// <summary>
		/// Indices into mArrow, clockwise from up; cARROW__ means no direction.
		/// </summary>
		const int			cARROW__	= -1;
		const int			cARROW_U	=  0;
		const int			cARROW_UR	=  1;
		const int			cARROW_R	=  2;
		const int			cARROW_DR	=  3;
		const int			cARROW_D	=  4;
		const int			cARROW_DL	=  5;
		const int			cARROW_L	=  6;
		const int			cARROW_UL	=  7;
		const float		cDIRHITMIN	= 20.0f;
		const float		cDIRHITMAX	= 300.0f;
		const float		cDIRHITCLR	=  5.0f;
		
		/// <summary>
		/// Arrow sprites are indexed by the cARROW constants; even (straight) indices use the first
		/// sprite names and odd (diagonal) indices the second.
		/// </summary>
		[SerializeField]
		private UISprite[] mArrow;

    public	Camera  NguiCamera;
    
		private UIPanel	mPanel;

		private string[] mNormal = new string[]{
				"move_button0" ,"move_button1"
		};

		private string[] mPressed= new string[]{
				"move_button0_press" ,"move_button1_press"
		};
		
		
		/// <summary>
		/// The parent must carry a UIPanel, whose world-to-local matrix Update uses to map hit
		/// points.
		/// </summary>
		void Start()
		{
				mPanel = transform.parent.gameObject.GetComponent<UIPanel>();
		}
		
		
		private bool checkHit(Vector2 pos, out RaycastHit hit)
		{
				GameIO_MoveButton _GameIO_MoveButton;
				
				Ray ray = NguiCamera.ScreenPointToRay( pos );
				
				if (Physics.Raycast (ray, out hit)) {
						_GameIO_MoveButton = hit.collider.GetComponent<GameIO_MoveButton>();
						// Only a collider belonging to this same instance counts.
						if(_GameIO_MoveButton == this){
								return true;
						}
				}
				return false;
		}

		private void Update()
		{
				int i;
				
				bool isTouch = false;
				RaycastHit	hit = new RaycastHit();
				int dir = 0;
				int dir_no = -1;
				
				// All arrows are reset to normal each frame, and only the one chosen below is
				// switched to pressed.
				for( i=0 ; i < mArrow.Length ; i++ ) mArrow[i].spriteName = mNormal[i&1]; 
				
				for (i=0;i<Input.touchCount;i++)
				{
						if(isTouch = checkHit(Input.touches[i].position, out hit)){
								break;
						}
				}
				
				if (Input.touchCount == 0 && Input.GetMouseButton (0))
				{
						isTouch = checkHit(Input.mousePosition, out hit);
				}
				
				if(isTouch){
						// The hit point in panel space, minus this button's local position, gives
						// the offset from the pad's centre.
						Vector3 vec = mPanel.worldToLocal.MultiplyPoint3x4(hit.point);
						vec -= transform.localPosition;
						// Zones on the offset: where |x| < 15 or |y| < 15, a straight direction
						// needs the other axis at 25 or more; corners need both axes at 25 or
						// more; anything else gives no direction. E.g. (30, 30) is up-right, (20,
						// 30) is nothing and (30, 5) is right.
						if( vec.y >= 15.0f)
						{
								if( vec.x >= 15.0f)// RIGHT
								{
										if(vec.x >= 25.0f && vec.y >= 25.0f){
												dir |= (int)(GameIO.PAD.PAD_R | GameIO.PAD.PAD_U);
												dir_no = cARROW_UR;
										}
								}else if(vec.x <= -15.0f)
								{
										if(vec.x <= -25.0f && vec.y >= 25.0f){
												dir |= (int)(GameIO.PAD.PAD_U | GameIO.PAD.PAD_L);
												dir_no = cARROW_UL;
										}
								}else if(vec.y >= 25.0f)
								{
										dir |= (int)GameIO.PAD.PAD_U;
										dir_no = cARROW_U;
								}
						}else if(vec.y <= -15.0f)
						{
								if( vec.x >= 15.0f)// RIGHT
								{
										if(vec.x >= 25.0f && vec.y <= -25.0f){
												dir |= (int)(GameIO.PAD.PAD_R | GameIO.PAD.PAD_D);
												dir_no = cARROW_DR;
										}
								}else if(vec.x <= -15.0f)
								{
										if(vec.x <= -25.0f && vec.y <= -25.0f){
												dir |= (int)(GameIO.PAD.PAD_D | GameIO.PAD.PAD_L);
												dir_no = cARROW_DL;
										}
								}else if(vec.y <= -25.0f)
								{
										dir |= (int)GameIO.PAD.PAD_D;
										dir_no = cARROW_D;
								}
						}else
						{
								if(vec.x >= 25.0f){
										dir |= (int)GameIO.PAD.PAD_R;
										dir_no = cARROW_R;
								}else if(vec.x <= -25.0f)
								{
										dir |= (int)GameIO.PAD.PAD_L;
										dir_no = cARROW_L;
								}
						}
		
						// ORs the direction into the local slot, so it combines with action bits
						// the attack buttons set in the same frame.
						GameIO.sGamePad_Press[GameIO.sGamePad_PadID] |= dir;
						
						if(dir_no != cARROW__) mArrow[dir_no].spriteName =	mPressed[dir_no&1];
				}
		}
}
