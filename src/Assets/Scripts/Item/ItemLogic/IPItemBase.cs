/*
 * Defines the IP item family. IPDash and IPHealHP act once in BeginItem. IPBase gives its
 * subclasses a self-ending timer: Update adds frame time until the total passes the effect value
 * in seconds, then calls EndItem, which sets m_bEnd so later updates stop. IPShield uses that
 * timer to hold the role's shield flag.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
    public class IPItemBase : ItemBase
    {
        public IPItemBase(int _type, float _effectValue) : base(_type, _effectValue) { }
    }


    public class IPDash : IPItemBase
    {
        public float TimeLong;

        public IPDash(float _effectValue) : base(ItemType.IPDash, _effectValue)
        {
            TimeLong = _effectValue;
        }

        public override void BeginItem()
        {
            RoleLogic.m_pIns.SetFeverValue(0);
            // The dash runs for TimeLong with 0 as the second argument, where IBDash passes 1.
            SpeedManager.m_pIns.StartDash(TimeLong, 0);
        }

        /// <summary>
        /// Nothing is undone here, so ending this item doesn't stop the dash.
        /// </summary>
        public override void EndItem()
        {
   
        }
    }

    public class IPHealHP : IPItemBase
    {
        private float healHP;
        public IPHealHP(float _effectValue) : base(ItemType.IPHealHP, _effectValue) {
            healHP = _effectValue;
        }
        public override void BeginItem()
        {
            // The effect value is a percentage: 30 becomes 0.3 passed to HealHP.
            RoleRunLogic.m_pIns.HealHP(healHP/100);
        }
    }

    public class IPBase : IPItemBase
    {
        protected float m_fLastTime;
        protected float m_timer;
        protected bool m_bEnd;


        public IPBase(int _type, float _effectValue) : base(_type, _effectValue)
        {
            m_fLastTime = _effectValue;
            m_bEnd = false;
            m_timer = 0f;
        }

        public override void BeginItem()
        {
     
        }


        public override void EndItem()
        {
            m_timer = 0f;
            m_bEnd = true;
        }


        public override void Update()
        {
            if (m_bEnd) {
                return;
            }
            m_timer += Time.deltaTime;

            // The comparison is strictly greater, so the item ends on the first frame after
            // m_fLastTime has fully elapsed.
            if (m_timer > m_fLastTime) {
                EndItem();
            }
        }


    }


    public class IPShield : IPBase
    {

        public IPShield(float _effectValue) : base(ItemType.IPShield, _effectValue)
        {


        }

        public override void BeginItem()
        {
            RoleRunLogic.m_pIns.BeInShield = true;
        }

        public override void EndItem()
        {
            // The base call marks the timer ended first, then the shield flag is cleared.
            base.EndItem();
            RoleRunLogic.m_pIns.BeInShield = false;
        }



    }

  



}
