/*
 * Records analytics events. Each method passes an event name and its arguments to report, which
 * joins them with '|', appends the result to EventLst and writes it to the Unity log. The instance
 * is created lazily on the first use of instance, and EventLst only grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectInfoManager
{
	private static CollectInfoManager m_pIns;
	public static CollectInfoManager instance
	{
		get
		{
			if (m_pIns == null)
			{
				m_pIns = new CollectInfoManager();
			}
			return m_pIns;
		}
	}

	/// <summary>
	/// 已上报的事件（事件名|参数...）
	/// </summary>
	public List<string> EventLst = new List<string>();

	private void report(string _event, params object[] _args)
	{
		// Example: UnlockRole(3) gives "UnlockRole|3"; a null argument adds nothing after its '|'.
		string _info = _event;
		for (int i = 0; i < _args.Length; i++)
		{
			_info += "|" + _args[i];
		}
		EventLst.Add(_info);
		Debug.Log("CollectInfo: " + _info);
	}

	/// <summary>
	/// These two are static and go through the shared instance; the other event methods are
	/// instance methods.
	/// </summary>
	public static void GameLogin() { instance.report("GameLogin"); }
	public static void EffectiveUser() { instance.report("EffectiveUser"); }

	public void OnSelfItem(string _id, string _value) { report("OnSelfItem", _id, _value); }
	/// <summary>
	/// 每个用户只上报一次
	/// </summary>
	public void OnSelfItemOnce(string _id, string _value = "")
	{
		// The flag is keyed by id alone, so a later call with the same id and a different value is
		// dropped too.
		string _key = "CollectInfoOnce_" + _id;
		if (PlayerPrefs.GetInt(_key, 0) == 1)
		{
			return;
		}
		// Set before reporting. The flag lives in PlayerPrefs, so it outlasts this run once prefs
		// are saved.
		PlayerPrefs.SetInt(_key, 1);
		report("OnSelfItemOnce", _id, _value);
	}
	public void OnUseItem(string _currency, string _cost, string _item, string _count) { report("OnUseItem", _currency, _cost, _item, _count); }
	public void FinishUseItem(string _item) { report("FinishUseItem", _item); }
	public void FinishBuyItem(string _item) { report("FinishBuyItem", _item); }
	public void FinishUpgradeItem(string _item) { report("FinishUpgradeItem", _item); }
	public void PKEvent(string _event) { report("PKEvent", _event); }
	public void SimpleEvent(string _event) { report("SimpleEvent", _event); }
	public void GuideEvent(string _event) { report("GuideEvent", _event); }
	public void DJSEvent(string _event) { report("DJSEvent", _event); }
	public void LuckDraw(string _event) { report("LuckDraw", _event); }
	public void DeadWays(string _way) { report("DeadWays", _way); }
	public void DeadScene(string _scene) { report("DeadScene", _scene); }
	/// <summary>
	/// The int becomes text through the string concatenation in report.
	/// </summary>
	public void UnlockRole(int _role) { report("UnlockRole", _role); }
	public void BuyNewClotheEvent(string _event, string _cloth) { report("BuyNewClotheEvent", _event, _cloth); }
	public void RunningDistance(int _distance) { report("RunningDistance", _distance); }
	public void DISDistance(int _distance) { report("DISDistance", _distance); }
	public void ClickShareBtn() { report("ClickShareBtn"); }
	public void ShareSuccess() { report("ShareSuccess"); }
	public void PayCancel() { report("PayCancel"); }
	public void PayFailed(string _reason) { report("PayFailed", _reason); }
	public void ClickUnlickRoleInGameOver() { report("ClickUnlickRoleInGameOver"); }
	public void StartAnswerQuesBtn() { report("StartAnswerQuesBtn"); }
	public void FinishAnswerQuesOnce() { report("FinishAnswerQuesOnce"); }
	public void QuesOnceErrorNumbers(int _errors) { report("QuesOnceErrorNumbers", _errors); }
}
