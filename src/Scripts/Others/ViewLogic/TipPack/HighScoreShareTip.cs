/*
 * Builds the high-score share panel. shareBtnsInit shows only the buttons whose bits are set in
 * the share code and packs the visible ones left to right. The role icon, title and score label
 * are then picked from the run's flags. Share buttons only forward to GameUIController.
 */
using UnityEngine;
using System;

public class HighScoreShareTip : MonoBehaviour {

	/// <summary>
	/// Values start at 1, so bit 0 of a share code is never tested; button i is controlled by bit
	/// i+1.
	/// </summary>
	private enum SHARE_INDEX
    {
        WX = 1,
        PYQ,
        SINA,
        QZONE,
        TXWB,
    }
    
	[SerializeField]
	private GameObject[] shareBtnArr;
    [SerializeField]
    private GameObject[] sharePanelRoleIconArr;
    [SerializeField]
    private GameObject[] titleShareParObj;
    [SerializeField]
    private UILabel highScoreTxt;
	[SerializeField]
	private GameObject qzADObj;
    
    private bool isOpen(int _switch, SHARE_INDEX _index)
    {
        // Example: _switch 6 (binary 110) with WX=1 tests 1<<1=2, which is set, so the button is
        // on.
        return ((_switch & (1 << (int)_index)) == 0 ? false : true);
    }
    
    private void shareBtnsInit(int _shareCode)
    {
        // This only logs when there are more buttons than share types; the loop below still runs
        // over every button.
        if(shareBtnArr.Length > Enum.GetNames(typeof(SHARE_INDEX)).Length)
        {
            Debug.LogError("Share Type Error!!");
        }
        
        int count = 0;
        for(int i = 0; i < shareBtnArr.Length; ++i)
        {
            bool isOn = isOpen(_shareCode, (SHARE_INDEX)i + 1);
            shareBtnArr[i].SetActive(isOn);
            if(isOn)
            {
                // Visible buttons are placed 102 units apart from x=-157 with no gaps; if only the
                // second and fourth buttons are on, they land at -157 and -55.
                shareBtnArr[i].transform.localPosition = new Vector3(-157 + count * 102, -183f, 0f);
                count++;
            }
        }
    }
    
    public void ShareHighScorePanelShow(int _roleType, int _highScore, int _shareCode,bool _isQinZiMode, bool _newHisRecord, bool _toDayBestScore)
    {
		qzADObj.SetActive(false);
        shareBtnsInit(_shareCode);
        highScoreTxt.gameObject.SetActive(false);
        for(int i = 0; i < sharePanelRoleIconArr.Length; ++i)
        {
            sharePanelRoleIconArr[i].SetActive(false);
        }
        // _roleType is 1-based, so role 1 uses icon index 0; every other icon is hidden above.
        sharePanelRoleIconArr[_roleType - 1].SetActive(true);
        
        for (int i = 0; i < titleShareParObj.Length; ++i)
        {
            titleShareParObj[i].SetActive(false);
        }
		// In _isQinZiMode only the ad object is shown, and the return skips the title, score label
		// and activating this panel.
		if (_isQinZiMode)
        {
			qzADObj.SetActive(true);
			return;
        }
        // A new record takes title 2 over today's best (title 1); title 0 is the fallback.
        if (_newHisRecord)
        {
            titleShareParObj[2].SetActive(true);
        }
        else if (_toDayBestScore)
        {
            titleShareParObj[1].SetActive(true);
        }
        else
        {
            titleShareParObj[0].SetActive(true);
        }

        highScoreTxt.gameObject.SetActive(true);
        highScoreTxt.SetText(_highScore);
        this.gameObject.SetActive(true);
    }
    
    public void Hide()
    {
		gameObject.SetActive(false);
	}
    
    // 关闭
	public void Invoke_CloseSharePanel()
    {
		SoundController.m_pIns.PlaySoundByName("Button");
		gameObject.SetActive(false);
	}


    public void Invoke_ShareWEIXIN()
    {
        GameUIController.m_pIns._invoke_ShareWEIXIN();
    }

    public void Invoke_ShareWEIXIN_CIRCLE()
    {
        GameUIController.m_pIns._invoke_ShareWEIXIN_CIRCLE();
    }

    public void Invoke_ShareQZONE()
    {
        GameUIController.m_pIns._invoke_ShareQZONE();
    }

    public void Invoke_ShareTENCENT_WEIBO()
    {
        GameUIController.m_pIns._invoke_ShareTENCENT_WEIBO();
    }

    public void Invoke_ShareSINA()
    {
        GameUIController.m_pIns._invoke_ShareSINA();
    }
}
