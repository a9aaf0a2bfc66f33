// Stand-in for NGUI's UILocalize (NGUI replacement): sets its label to the text of its key (the game ships no localization table, so the key itself, as NGUI shows a missing key).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	[SerializeField] string mKey;

	public string key
	{
		get { return mKey; }
		set { mKey = value; OnLocalize(); }
	}

	void OnEnable() { OnLocalize(); }

	void OnLocalize()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null && !string.IsNullOrEmpty(mKey)) lbl.text = mKey;
	}
}
