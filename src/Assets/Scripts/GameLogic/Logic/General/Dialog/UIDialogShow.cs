/*
 * Types a line of dialog into a label one character at a time, or shows it all at once. SetStr
 * loads the text into Str, which holds the characters still to type, and into StrBak, which holds
 * the full text. Update then appends one character each time IntervalTime elapses, until Str is
 * empty and ShowOver is set. ShowTextAll writes StrBak in one go and sets ShowOver, which also
 * stops the per-character timer.
 */
using UnityEngine;
/*
 * Title: UIDialogShow
 * Description: 展示一句对话，一个字动态跳出
 */
public class UIDialogShow : MonoBehaviour
{

    // 单例
    public static UIDialogShow m_pIns;

    // 内容
    public string Str;
    public string StrBak;

    // 显示完毕
    public bool ShowOver = false;

    // 标签
    public UILabel ContentTxt = null;

    // 一闪而现
    public bool ActiveOneByOne;
    // 间隔时间
    public float IntervalTime = 0.15f;
    private float intervalTimer = 0;

    void Awake()
    {
        m_pIns = this;
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after Awake and before the first Update, so any SetStr made before Start is
        // wiped by init.
        init();
    }

    // 初始化
    void init()
    {
        ContentTxt.SetText(string.Empty);
        Str = string.Empty;
        StrBak = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        if (Str == string.Empty)
        {
            return;
        }

        if (ActiveOneByOne == false)
        {
            // 一闪而出
            ShowTextAll();
        }
        else
        {
            // 一个一个出现的
            showOneByOneLogic();
        }
    }

    // 一个一个出现
    void showOneByOneLogic()
    {
        if (ShowOver == false)
        {
            intervalTimer += Time.deltaTime;
            // The timer resets to 0 rather than subtracting, so with 0.15 each character waits at
            // least 0.15 s, and longer when frames are uneven.
            if (intervalTimer > IntervalTime)
            {
                intervalTimer = 0;
                showTextOneByOne();
            }
        }
    }

    // 设置值
    public void SetStr(string _str, UILabel _label = null, bool _shouldOneByOne = true)
    {
        ActiveOneByOne = _shouldOneByOne;

        Str = _str;

        StrBak = _str;

        ContentTxt = _label;
        if (ContentTxt != null)
        {
            ContentTxt.SetText(string.Empty);
        }
        ShowOver = false;
    }

    // 一个一个字的出现
    private void showTextOneByOne()
    {
        if (Str.Length >= 1)
        {
            ContentTxt.AddText(Str.Substring(0, 1));
            Str = Str.Substring(1);
        }

        if (Str.Equals(string.Empty))
        {
            ShowOver = true;
            StrBak = string.Empty;
        }
    }

    // 字符全部显示
    public void ShowTextAll()
    {
        ContentTxt.SetText(StrBak);
        ShowOver = true;
    }
}
