using UnityEngine;
using System;
using System.Collections.Generic;
using Billing;

/// <summary>
/// In-app billing. Each Start... call asks the billing service, then for every paid purchase sends
/// the receipt check (SendItemBuy) and the goods (SendItemAdd) to the server, one request at a
/// time. The goods reach the player through the next history sync, which the callers run.
/// </summary>
public class IABScript : MonoBehaviour
{
	public enum eResult
	{
		CONTINUE = 0,
		SUCCESS,
		FAILED,
	}

	enum eRNo
	{
		IDLE = 0,
		PAY,
		DELIVER,
		BUY_WAIT,
		ADD_SEND,
		ADD_WAIT,
	}

	/// <summary>
	/// CONTINUE while a call is running. SUCCESS or FAILED once it has ended.
	/// </summary>
	public eResult mResult = eResult.SUCCESS;

	eRNo mRNo = eRNo.IDLE;
	string mProductId;
	bool mbConsumable;
	bool mbRestore;
	List<Purchase> mDeliver = new List<Purchase>();
	int mDeliverNo;
	Action<bool> mOnSuccess;
	Action mOnFailed;

	void Update()
	{
		switch (mRNo)
		{
		case eRNo.IDLE:
			break;
		case eRNo.PAY:
			Purchase purchase;
			if (!Store.Buy(mProductId, mbConsumable, out purchase))
			{
				End(false);
				break;
			}
			mDeliver.Add(purchase);
			mRNo = eRNo.DELIVER;
			break;
		case eRNo.DELIVER:
			// A restore with nothing owned counts as a failure.
			if (mDeliverNo >= mDeliver.Count)
			{
				End(mDeliverNo > 0);
				break;
			}
			SysManager.sNet.Clear();
			SysManager.sNet.SendItemBuy(mDeliver[mDeliverNo].Receipt, mDeliver[mDeliverNo].Signature);
			mRNo = eRNo.BUY_WAIT;
			break;
		case eRNo.BUY_WAIT:
			if (SysManager.sNet.GetSendStatus() != NetScript.eSTATUS.DONE) break;
			if (SysManager.sNet.GetErrorCode() != NetScript.eERROR.NONE || !SysManager.sNet.GetResult())
			{
				End(false);
				break;
			}
			mRNo = eRNo.ADD_SEND;
			break;
		case eRNo.ADD_SEND:
			// restore=1 when the goods are owned already (restore), 0 for a new or unfinished
			// purchase.
			SysManager.sNet.Clear();
			SysManager.sNet.SendItemAdd(mDeliver[mDeliverNo].ProductId, mbRestore ? 1 : 0);
			mRNo = eRNo.ADD_WAIT;
			break;
		case eRNo.ADD_WAIT:
			if (SysManager.sNet.GetSendStatus() != NetScript.eSTATUS.DONE) break;
			if (SysManager.sNet.GetErrorCode() != NetScript.eERROR.NONE)
			{
				End(false);
				break;
			}
			// Delivered: the service no longer reports it as pending.
			Store.Finish(mDeliver[mDeliverNo]);
			mDeliverNo++;
			mRNo = eRNo.DELIVER;
			break;
		}
	}

	/// <summary>
	/// Delivers purchases paid for but not delivered (the game stopped in between). False when
	/// there are none or a call is running; otherwise poll mResult.
	/// </summary>
	public bool StartContinuePurchace()
	{
		if (mRNo != eRNo.IDLE) return false;
		List<Purchase> pending = Store.GetPending();
		if (pending.Count == 0) return false;
		Begin(false, null, null);
		mDeliver.AddRange(pending);
		mRNo = eRNo.DELIVER;
		return true;
	}

	/// <summary>
	/// Buys one product. isConsumable is the shop kind's bit 0. False when a call is running; else
	/// exactly one of the callbacks follows, onSuccess(false) once the goods are at the server.
	/// </summary>
	public bool StartPurchace(string productId, uint isConsumable, Action<bool> onSuccess, Action onFailed)
	{
		if (mRNo != eRNo.IDLE) return false;
		Begin(false, onSuccess, onFailed);
		mProductId = productId;
		mbConsumable = (isConsumable != 0);
		mRNo = eRNo.PAY;
		return true;
	}

	/// <summary>
	/// Sends every owned product to the server again; onSuccess(true) at the end, onFailed when
	/// nothing is owned or a request fails.
	/// </summary>
	public bool StartRestore(Action<bool> onSuccess, Action onFailed)
	{
		if (mRNo != eRNo.IDLE) return false;
		Begin(true, onSuccess, onFailed);
		mDeliver.AddRange(Store.GetOwned());
		mRNo = eRNo.DELIVER;
		return true;
	}

	void Begin(bool isRestore, Action<bool> onSuccess, Action onFailed)
	{
		mResult = eResult.CONTINUE;
		mbRestore = isRestore;
		mOnSuccess = onSuccess;
		mOnFailed = onFailed;
		mDeliver.Clear();
		mDeliverNo = 0;
	}

	void End(bool isSuccess)
	{
		mRNo = eRNo.IDLE;
		mResult = isSuccess ? eResult.SUCCESS : eResult.FAILED;
		Action<bool> onSuccess = mOnSuccess;
		Action onFailed = mOnFailed;
		mOnSuccess = null;
		mOnFailed = null;
		if (isSuccess)
		{
			if (onSuccess != null) onSuccess(mbRestore);
		}
		else
		{
			if (onFailed != null) onFailed();
		}
	}
}
