/*
 * Supplies DynamicAnimControl with a key for the hero on the same object. It turns the attached
 * Hero's HeroType into a name through GetNameByType, and looks up the component and the key
 * lazily, caching both.
 */
using UnityEngine;

[RequireComponent(typeof(Hero))]
public class DynamicAnimControl4Hero : DynamicAnimControl
{
    private Hero _curHero;
    /// <summary>
    /// 当前Hero
    /// </summary>
    /// <value>The cur hero.</value>
    private Hero curHero
    {
        get
        {
            // The null check means GetComponent runs only on first access, and RequireComponent
            // makes sure a Hero is present.
            if (null == _curHero)
            {
                _curHero = GetComponent<Hero>();
            }

            return _curHero;
        }
    }

    private string _curKey;
    /// <summary>
    /// 当在动态动画配置表中所用的Key
    /// </summary>
    /// <value>The cur key.</value>
    protected override string curKey
    {
        get
        {
            // The key is computed once and cached, so a later change of the hero's HeroType does
            // not alter it.
            if (_curKey == null)
            {
                _curKey = GameLogicNew.RoleLogicNew.HeroType.GetNameByType(curHero.HeroType);
            }
            return _curKey;
        }
    }
}
