/*
 * Content is one line of tutorial or story dialog: who speaks, from which side, the text, the
 * final height and the action run when the player dismisses it. DialogManager is a scene
 * singleton, assigned in Awake. It builds each dialog bubble from a prefab chosen by speaker and
 * side, tweens it up, sets its text through UIDialogShow, and wires its Mask button to the
 * caller's Invoke_NextAction. It also places, plays and parks the finger-click and arrow hint
 * animations.
 */
using UnityEngine;
using System.Collections.Generic;

public struct Content
{
    public Role RoleType;
    public bool Direction;
    public string TalkStr;
    public System.Action NextAction;
    public float PosY;

    public Content(Role _type, bool _dir, string _str, System.Action _action = null, float _posY = 322)
    {
        RoleType = _type;
        Direction = _dir;
        TalkStr = _str;
        PosY = _posY;
        NextAction = _action;
    }

    public Content(TutorialDialogContent _content, System.Action _action = null, float _posY = 322)
    {
        RoleType = _content.DialogRoleType;
        // With this overload, Direction is true when IsRight is nonzero.
        Direction = _content.IsRight != 0;
        TalkStr = _content.DialogContent;
        PosY = _posY;
        NextAction = _action;
    }

    /// <summary>
    /// Calls that pass only a content and an action bind to this overload, because C# prefers the
    /// candidate that needs no omitted optional arguments. Note that the mapping here is inverted:
    /// IsRight 0 gives Direction true. The height comes from the CSV row.
    /// </summary>
    public Content(TutorialDialogContent _content, System.Action _action = null)
    {
        RoleType = _content.DialogRoleType;
        Direction = _content.IsRight == 0 ? true : false;
        TalkStr = _content.DialogContent;
        PosY = _content.DialogPosY;
        NextAction = _action;
    }
}

public class DialogManager : MonoBehaviour
{
    [SerializeField]
    private List<TweenPosition> dialogTweenPrefabLst;

    [SerializeField]
    private AnimationCurve animCurveTemplate;

    [SerializeField]
    private Animation forceClickAnim;

    [SerializeField]
    private Animation arrowTipAnim;
    public static DialogManager m_pIns = null;

    private void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// Prefabs are stored as pairs per role, with the false-direction bubble first. For example,
    /// role value 1 gives index 1, or 0 when Direction is false; role value 2 gives 3 or 2. Role
    /// values must be at least 1 to give a valid index.
    /// </summary>
    private int computeIndex(Content _content)
    {
        int index = 2 * (int)_content.RoleType - 1;
        if (!_content.Direction)
            index -= 1;
        return index;
    }

    /// <summary>
    /// The bubble tweens from y 72 up to PosY. Its Mask button calls Invoke_NextAction on
    /// _callBackObj by method name, which is why T must implement IInvokeAction.
    /// </summary>
    public GameObject GetDialogPrefab<T>(Content _content, T _callBackObj, bool _shouldOneByOne = true) where T : MonoBehaviour, IInvokeAction
    {
        TweenPosition prefab = dialogTweenPrefabLst[computeIndex(_content)];
        TweenPosition dialog = ((GameObject)GameObject.Instantiate(prefab.gameObject)).GetComponent<TweenPosition>();
        dialog.transform.parent = this.transform;
        dialog.transform.localScale = Vector3.one;
        dialog.from = new Vector3(-160, 72, 0);
        dialog.to = new Vector3(-160, _content.PosY, 0);
        dialog.animationCurve = animCurveTemplate;
        dialog.PlayForward();
        Transform content = dialog.transform.FindChild("Content");
        UIDialogShow.m_pIns.SetStr(_content.TalkStr, content.GetComponent<UILabel>(), _shouldOneByOne);

        NGUIButton btn = dialog.transform.FindChild("Mask").GetComponent<NGUIButton>();
        btn.onClick.Add(new EventDelegate(_callBackObj, "Invoke_NextAction"));
        // On screens narrower than 0.6 width to height, the background is shrunk. For example, at
        // 540x1080 the ratio is 0.5, so the width becomes 540 * 0.5 / 0.6 = 450.
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio < 0.6f)
        {
            UISprite sprite = dialog.transform.FindChild("Background").GetComponent<UISprite>();
            sprite.width = (int)(Screen.width * ratio / 0.6f);
        }
        UIDialogShow.m_pIns.SetStr(_content.TalkStr, content.GetComponent<UILabel>(), true);

        return dialog.gameObject;
    }

    public void ForceClick(Vector3 _pos, string _animName)
    {
        forceClickAnim.gameObject.SetActive(true);
        forceClickAnim.transform.localPosition = _pos;
        forceClickAnim.Play(_animName);
    }

    /// <summary>
    /// Re-parents the hint to the manager, undoing the Transform overload, and moves it off screen
    /// to x 2000 instead of deactivating it.
    /// </summary>
    public void ResetForceClick()
    {
        forceClickAnim.transform.parent = transform;
        forceClickAnim.transform.localPosition = new Vector3(2000, 0, 0);
        forceClickAnim.Stop();
    }

    /// <summary>
    /// Parenting the hint to _trans makes it follow that target, at a fixed offset of (15, -20).
    /// </summary>
    public void ForceClick(Transform _trans, string _animName)
    {
        forceClickAnim.gameObject.SetActive(true);
        forceClickAnim.transform.parent = _trans;
        forceClickAnim.transform.localPosition = new Vector3(15, -20, 0);
        forceClickAnim.Play(_animName);
    }

    public void ArrowTip(Vector3 _pos, Vector3 _angles, string _animName)
    {
        arrowTipAnim.gameObject.SetActive(true);
        arrowTipAnim.transform.localPosition = _pos;
        arrowTipAnim.transform.localEulerAngles = _angles;
        arrowTipAnim.Play(_animName);
    }

    /// <summary>
    /// No re-parenting is needed here, since ArrowTip only moves the hint and never re-parents it.
    /// </summary>
    public void ResetArrowTip()
    {
        arrowTipAnim.transform.localPosition = new Vector3(2000, 0, 0);
        arrowTipAnim.Stop();
    }
}
