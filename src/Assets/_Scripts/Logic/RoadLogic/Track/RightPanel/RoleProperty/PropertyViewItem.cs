/*
 * One row of a hero's property panel: Init reads the property's current value, its value at the
 * next level and at the top level, fills a slider with current over top, and sets icon, name,
 * value texts and background per property type. The next value and its arrow appear only when
 * levelling up would change the value. CurPropertyType records which property the row shows, for
 * callers to read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.RoleLogicNew;

public class PropertyViewItem : MonoBehaviour
{
    public UISprite Icon;
    public NGUISlider ProgressSlider;
    public UILabel NameTxt;
    public UILabel CurValueTxt;
    public UILabel NextValueTxt;
    public UISprite SliderBG ;
    public GameObject Arrow;

    public int CurPropertyType { get; private set; }

    public void Init(IList<NewRoleProperty> _roleLst, RoleRunningInfoBase _runningInfo, int _propertyType, int _heroType)
    {
        int _curLevel = _runningInfo.GetPropertyCurLevel(_propertyType);
        int _maxLevel = _roleLst.Count;
        // Top level is the number of entries in _roleLst; next level is one above current but
        // clamped, so with 5 levels current 3 gives 4 and current 5 gives 5.
        int _nextLevel = _curLevel < _maxLevel ? _curLevel + 1 : _maxLevel;
        IDictionary<int, float> _curMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMap(_heroType);
        // The current value comes from the manager's current-level map for the hero, not from
        // _curLevel; next and top values come from the level-specific maps. A property type
        // missing from any map throws KeyNotFoundException.
        IDictionary<int, float> _nextMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMapByLevel(_heroType, _nextLevel);
        IDictionary<int, float> _maxLevelMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMapByLevel(_heroType, _maxLevel);
        float _curValue = _curMap[_propertyType];
        float _nextValue = _nextMap[_propertyType];
        float _maxValue = _maxLevelMap[_propertyType];

        // Slider fraction: current 30 of top 50 fills 0.6.
        ProgressSlider.SetValue(_curValue / _maxValue);
        CurPropertyType = _propertyType;
        // RolePropertyType members are static readonly, not const, so they can't be switch labels
        // and are compared one by one; a type matching no branch leaves icon and texts as they
        // were.
        if (_propertyType == RolePropertyType.HP)
        {
            Icon.spriteName = "ICON_Blood";
            NameTxt.SetText("血量");
            // HP shows current/top, e.g. "3/5"; ScoreBuff and CoinBuff add a percent sign; Attack
            // and ScoreRatingTimes show the bare number.
            CurValueTxt.SetText(_curValue+"/"+_maxValue);
            // Equal values hide the arrow and next text, which happens at the top level and on any
            // step that leaves this property's value unchanged.
            if (_nextValue == _curValue)
            {
                Arrow.SetActive(false);
                NextValueTxt.gameObject.SetActive(false);
            }
            else
            {
                Arrow.SetActive(true);
                NextValueTxt.gameObject.SetActive(true);
                NextValueTxt.SetText(_nextValue + "/" + _maxValue);
            }
            // HP uses BG1; every other property handled here uses BG2.
            SliderBG.spriteName = "BG1";
        }
        else if (_propertyType == RolePropertyType.Attack)
        {
            Icon.spriteName = "ICON_Attack";
            NameTxt.SetText("攻击");
            CurValueTxt.SetText(_curValue);
            if (_nextValue == _curValue)
            {
                Arrow.SetActive(false);
                NextValueTxt.gameObject.SetActive(false);
            }
            else
            {
                Arrow.SetActive(true);
                NextValueTxt.gameObject.SetActive(true);
                NextValueTxt.SetText(_nextValue);
            }
            SliderBG.spriteName = "BG2";
        }
        else if (_propertyType == RolePropertyType.ScoreBuff)
        {
            Icon.spriteName = "ICON_FractionUP";
            NameTxt.SetText("分数加成");
            CurValueTxt.SetText(_curValue+"%");
            if (_nextValue == _curValue)
            {
                Arrow.SetActive(false);
                NextValueTxt.gameObject.SetActive(false);
            }
            else
            {
                Arrow.SetActive(true);
                NextValueTxt.gameObject.SetActive(true);
                NextValueTxt.SetText(_nextValue+"%");
            }
            SliderBG.spriteName = "BG2";
        }
        else if (_propertyType == RolePropertyType.CoinBuff)
        {
            Icon.spriteName = "ICON_GoldUP";
            NameTxt.SetText("金币加成");
            CurValueTxt.SetText(_curValue + "%");
            if (_nextValue == _curValue)
            {
                Arrow.SetActive(false);
                NextValueTxt.gameObject.SetActive(false);
            }
            else
            {
                Arrow.SetActive(true);
                NextValueTxt.gameObject.SetActive(true);
                NextValueTxt.SetText(_nextValue + "%");
            }
            SliderBG.spriteName = "BG2";
        }
        else if (_propertyType == RolePropertyType.ScoreRatingTimes)
        {
            Icon.spriteName = "ICON_Speed";
            NameTxt.SetText("分数等级");
            CurValueTxt.SetText(_curValue);
            if (_nextValue == _curValue)
            {
                Arrow.SetActive(false);
                NextValueTxt.gameObject.SetActive(false);
            }
            else
            {
                Arrow.SetActive(true);
                NextValueTxt.gameObject.SetActive(true);
                NextValueTxt.SetText(_nextValue);
            }
            SliderBG.spriteName = "BG2";
        }
    }

    public void Init(int _heroType, int _propertyType)
    {
        RoleRunningInfoBase _roleRunningInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].RoleRunningInfoObj;
         
    }
}
