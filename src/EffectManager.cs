/*
 * Spawns visual effects by instancing EffectPlayerObject and parenting an effect prefab instance
 * beneath it, then setting the lifetime on its PlayEffectScript. Effects come either by EFCNO
 * index into the parallel EffectObject and EffectLifeTime arrays or as a prefab plus lifetime, and
 * are placed in world space or attached to a master transform. Delayed calls enqueue an
 * EffectDelayQueueData that Update counts down each frame and replays through the same immediate
 * calls. Enum overloads cast to int and forward, so every path ends in a GameObject-taking method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {
    public enum EFCNO {
        /// <summary>
        /// Every int-taking call treats -1 as no effect and returns null.
        /// </summary>
        NONE = -1,
		HitMark_S = 0,
		HitMark_L,
		ZanMark_L,
		HitGuard_S,
		HitGuard_L,
		ZanGuard_L,
		Bomb_S,
		Bomb_M,
		Bomb_L,
        Upper_Line,
        Tobi_Line,
        GuradBreak_S,
        GuradBreak_L,
        AtemiMark,
		Piyo,
        Dash_Line,
        StepF_Line,
		StepB_Line,
        KuzureMark,     // ガードブレイク時のガード崩れエフェクト
        BubbleB_L,      // 装備加工時のバブル、デビフィッシュ青
        BubbleG_L,      // 装備加工時のバブル、デビフィッシュ緑
        BubbleB_S,      // 装備加工時のバブル、ハニーＧ青、メカカメ青
        BubbleG_S,      // 装備加工時のバブル、ハニーＧ緑、メカカメ緑
        Smoke_S,        // 装備加工時の白煙UP 　ハニーＧ緑、メカカメ緑
        Smoke_L,        // 装備加工時の白煙UP  デビフィッシュ青
        Smoke_U,        // 塊上向き デビフィッシュ緑
        Smoke_B,        // 塊横向き 　デビフィッシュ青
        Smoke_Taore,    // 装備加工時の横腹倒れ黒煙
        Smoke_Upper,    // 150倍のUP黒煙
        Impact_H,       // 被弾／吹き飛びヒットエフェクト(攻撃が大きい場合)
        Impact_W,       // 被弾／吹き飛びヒットエフェクト(その他)
		ShellDie,
		SpStart,		// 320 秘奥義開始時のレイ
		FireMark_L,		// ライター炎エフェクト
		ShellDie_SP,	// 秘奥義デスエフェクト
        _MAX,
    };
    /// <summary>
    /// Indexed by EFCNO; EffectLifeTime must hold the lifetime at the same index.
    /// </summary>
    public GameObject[] EffectObject;
    public float[] EffectLifeTime;
    /// <summary>
    /// Must carry a PlayEffectScript; each call reads that component from the new instance and sets
    /// it up.
    /// </summary>
    public GameObject EffectPlayerObject;
    private Queue<EffectDelayQueueData> EffectDelayQueue;
	public static bool[]	sPauseFlag = new bool[2];
	
	/// <summary>
	/// effNo -1 means use effPrefab; isMaster selects attached or world placement; isForInit
	/// applies only to world placement.
	/// </summary>
	public class EffectDelayQueueData {
        public float delayTime = 0.0f;
        public float lifeTime = 0.0f;
        public int effNo;
        public GameObject effPrefab = null;
        public bool isMaster = false;
        public Transform masterTrans = null;
        public Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
        public bool isForInit;
    }

    // Use this for initialization
    void Start() {
        // Created in Start, so a delayed call made before Start meets a null queue.
        EffectDelayQueue = new Queue<EffectDelayQueueData>();
        EffectDelayQueue.Clear();
    }
	
	void Update() {
        if (EffectDelayQueue.Count > 0) {
            // The count is taken first so items put back this frame are not seen again until the
            // next one; each item is visited once per frame and order is kept.
            int delayQueueCnt = EffectDelayQueue.Count;
            for (int i = 0; i < delayQueueCnt; ++i) {
                EffectDelayQueueData tmpData = EffectDelayQueue.Dequeue();

                // A 0.1-second delay at 60 fps reaches zero after about six frames, and the effect
                // spawns on that frame.
                tmpData.delayTime -= Time.deltaTime;
                if (tmpData.delayTime <= 0.0f) {
                    if (tmpData.isMaster) {
                        // If the master was destroyed during the delay, the item is dropped
                        // without spawning.
                        if (tmpData.masterTrans != null) {
                            if (tmpData.effNo != -1) {
                                // Both branches end in CallEffectTrans(int, ...) with the table
                                // lifetime.
                                if (tmpData.lifeTime != -1) {
								    CallEffectTrans(tmpData.effNo, tmpData.masterTrans, tmpData.pos);
								}else{
                                    CallEffect(tmpData.effNo, tmpData.masterTrans, tmpData.pos);
								}
                            } else if (tmpData.effPrefab != null) {
                                CallEffectTrans(tmpData.effPrefab, tmpData.lifeTime, tmpData.masterTrans, tmpData.pos);
                            }
                        }
                    } else {
                        if (tmpData.effNo != -1) {
                            CallEffect(tmpData.effNo, tmpData.pos, tmpData.isForInit);
                        } else if (tmpData.effPrefab != null) {
                            CallEffect(tmpData.effPrefab, tmpData.lifeTime, tmpData.pos, tmpData.isForInit);
                        }
                    }
                } else {
                    // Not yet due, so it returns to the back of the queue.
                    EffectDelayQueue.Enqueue(tmpData);
                }
            }
        }
    }
	
	public GameObject  GetEffectPlayerObject()
	{
		return EffectPlayerObject;
	}

    public PlayEffectScript CallEffect(EFCNO no, Vector3 pos, bool isForInit = false) {
        return CallEffect((int)no, pos, isForInit);
    }
    /// <summary>
    /// isForInit replaces the table lifetime with 0.05 seconds.
    /// </summary>
    public PlayEffectScript CallEffect(int No, Vector3 Pos, bool isForInit = false) {

        PlayEffectScript Script;

        if (No == -1) return null;

        Script = CallEffect(EffectObject[No],isForInit?0.05f:EffectLifeTime[No], Pos, isForInit);

        return Script;
    }
    public PlayEffectScript CallEffect(GameObject efcObj, float lifeTime, Vector3 Pos, bool isForInit = false) {

        GameObject PlayObject;
        GameObject EfcObject;
        PlayEffectScript tmpScript;

        if (efcObj == null) return null;

        // Both instances start at Pos with no rotation; the effect is parented under the player
        // object that the script positions.
        PlayObject = (GameObject)Instantiate(EffectPlayerObject, Pos, Quaternion.identity);
        EfcObject = (GameObject)Instantiate(efcObj, Pos, Quaternion.identity);
        EfcObject.transform.parent = PlayObject.transform;
        tmpScript = (PlayEffectScript)PlayObject.GetComponent("PlayEffectScript");
        tmpScript.SetPosition(Pos);
        // isForInit forces 0.05 seconds whatever lifeTime was passed.
        if(!isForInit){
			tmpScript.lifeTime = lifeTime;
		}else{
			tmpScript.lifeTime = 0.05f;
		}
        return tmpScript;
    }    

    public PlayEffectScript CallEffect(EFCNO no, Vector3 pos, Quaternion rot, bool isForInit = false) {
        return CallEffect((int)no,pos, rot, isForInit);
    }
    public PlayEffectScript CallEffect(int No, Vector3 Pos, Quaternion Rot, bool isForInit = false) {

        PlayEffectScript Script;

        if (No == -1) return null;

        Script = CallEffect(EffectObject[No],isForInit?0.05f:EffectLifeTime[No], Pos, Rot, isForInit);

        return Script;
    }
    public PlayEffectScript CallEffect(GameObject efcObj, float lifeTime, Vector3 Pos, Quaternion Rot, bool isForInit = false) {

        GameObject PlayObject;
        GameObject EfcObject;
        PlayEffectScript tmpScript;

        if (efcObj == null) return null;

        PlayObject = (GameObject)Instantiate(EffectPlayerObject, Pos, Quaternion.identity);
        EfcObject = (GameObject)Instantiate(efcObj, Pos, Quaternion.identity);
        EfcObject.transform.parent = PlayObject.transform;
        tmpScript = (PlayEffectScript)PlayObject.GetComponent("PlayEffectScript");
        tmpScript.SetPosition(Pos);
        // Rotation is applied through the script, not at instantiation.
        tmpScript.SetRotation(Rot);
        if(!isForInit){
			tmpScript.lifeTime = lifeTime;
		}else{
			tmpScript.lifeTime = 0.05f;
		}
        return tmpScript;
    }

    public PlayEffectScript CallEffect(EFCNO no, Transform masterObjTrans, Vector3 trans) {
        return CallEffect((int)no, masterObjTrans, trans);
    }
    public PlayEffectScript CallEffect(int No, Transform MasterObjTrans, Vector3 Trans) {
        if (No == -1) return null;

        PlayEffectScript Script = CallEffectTrans(No, MasterObjTrans, Trans);

        return Script;
    }
    /// <summary>
    /// MasterPlID defaults to -1 and is stored in the script's mPlID.
    /// </summary>
    public PlayEffectScript CallEffectTrans(int No, Transform MasterObjTrans, Vector3 Trans, int MasterPlID = -1) {
        if (No == -1) return null;

        PlayEffectScript Script = CallEffectTrans(EffectObject[No],EffectLifeTime[No], MasterObjTrans, Trans, MasterPlID);

        return Script;
    }
    public PlayEffectScript CallEffectTrans(GameObject efcPrefabObj, float lifeTime, Transform MasterObjTrans, Vector3 Trans, int MasterPlID = -1) {

        GameObject PlayObject;
        GameObject tmpEfcObject;
        PlayEffectScript tmpScript;

        if (efcPrefabObj == null) return null;

        PlayObject = (GameObject)Instantiate(EffectPlayerObject, Trans, Quaternion.identity);
        tmpEfcObject = (GameObject)Instantiate(efcPrefabObj, Trans, Quaternion.identity);

        tmpEfcObject.transform.parent = PlayObject.transform;
        tmpScript = (PlayEffectScript)PlayObject.GetComponent("PlayEffectScript");
        // Attached effects never take the isForInit shortcut; the given lifetime always applies.
        tmpScript.lifeTime = lifeTime;
        tmpScript.mPlID = MasterPlID;

        // After reparenting, Trans becomes an offset in the master's local space with rotation
        // zeroed relative to it: Trans (0,1,0) under an unrotated, unscaled master at (5,0,0) ends
        // at world (5,1,0).
        PlayObject.transform.parent = MasterObjTrans;
        PlayObject.transform.localPosition = Trans;
        PlayObject.transform.localEulerAngles = Vector3.zero;

        return tmpScript;
    }

    /// <summary>
    /// No must be a valid table index, since its lifetime is read when queued.
    /// </summary>
    public void CallEffectDelay(int No, Vector3 Pos, float delayTime, bool isForInit = false) {
        EffectDelayQueueData tmpData = new EffectDelayQueueData();
        tmpData.delayTime = delayTime;
        tmpData.lifeTime = EffectLifeTime[No];
        tmpData.effNo = No;
        tmpData.effPrefab = null;
        tmpData.isMaster = false;
        tmpData.masterTrans = null;
        tmpData.pos = Pos;
        tmpData.isForInit = isForInit;
        EffectDelayQueue.Enqueue(tmpData);
    }

    /// <summary>
    /// Queues the same data as CallEffectTransDelay(int, ...), so both replay identically.
    /// </summary>
    public void CallEffectDelay(int No, Transform MasterObjTrans, Vector3 Trans, float delayTime) {
        EffectDelayQueueData tmpData = new EffectDelayQueueData();
        tmpData.delayTime = delayTime;
        tmpData.lifeTime = EffectLifeTime[No];
        tmpData.effNo = No;
        tmpData.effPrefab = null;
        tmpData.isMaster = true;
        tmpData.masterTrans = MasterObjTrans;
        tmpData.pos = Trans;
        tmpData.isForInit = false;
        EffectDelayQueue.Enqueue(tmpData);
    }

    /// <summary>
    /// The given lifetime is kept; isForInit still forces 0.05 seconds when replayed.
    /// </summary>
    public void CallEffectDelay(GameObject efcObj, float lifeTime, Vector3 Pos, float delayTime, bool isForInit = false) {
        EffectDelayQueueData tmpData = new EffectDelayQueueData();
        tmpData.delayTime = delayTime;
        tmpData.lifeTime = lifeTime;
        tmpData.effNo = -1;
        tmpData.effPrefab = efcObj;
        tmpData.isMaster = false;
        tmpData.masterTrans = null;
        tmpData.pos = Pos;
        tmpData.isForInit = isForInit;        
        EffectDelayQueue.Enqueue(tmpData);
    }

    public void CallEffectTransDelay(int No, Transform MasterObjTrans, Vector3 Trans, float delayTime) {
        EffectDelayQueueData tmpData = new EffectDelayQueueData();
        tmpData.delayTime = delayTime;
        tmpData.lifeTime = EffectLifeTime[No];
        tmpData.effNo = No;
        tmpData.effPrefab = null;
        tmpData.isMaster = true;
        tmpData.masterTrans = MasterObjTrans;
        tmpData.pos = Trans;
        tmpData.isForInit = false;
        EffectDelayQueue.Enqueue(tmpData);
    }

    /// <summary>
    /// Replays through CallEffectTrans with this prefab and lifetime once the delay expires.
    /// </summary>
    public void CallEffectTransDelay(GameObject efcPrefabObj, float lifeTime, Transform MasterObjTrans, Vector3 Trans, float delayTime) {
        EffectDelayQueueData tmpData = new EffectDelayQueueData();
        tmpData.delayTime = delayTime;
        tmpData.lifeTime = lifeTime;
        tmpData.effNo = -1;
        tmpData.effPrefab = efcPrefabObj;
        tmpData.isMaster = true;
        tmpData.masterTrans = MasterObjTrans;
        tmpData.pos = Trans;
        tmpData.isForInit = false;
        EffectDelayQueue.Enqueue(tmpData);
    }
}
