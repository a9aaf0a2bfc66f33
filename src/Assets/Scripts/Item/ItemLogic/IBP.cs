/*
 * Defines the IB item family: effects that start in BeginItem, stop in EndItem and report progress
 * through a ProgressCntrol that Update feeds. IBDash drives a coin-absorbing dash, IBMoreHP raises
 * the HP cap, and IBPlane puts the runner on a plane road for a configured distance.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
    public class IBItemBase : ItemBase
    {
        public IBItemBase(int _type,float _effectValue) : base(_type, _effectValue) { }

  
    }


    /// <summary>
    /// Inside道具：吃了金币会自动冲刺几秒
    /// </summary>
    public class IBDash : IBItemBase
    {
        public float TimeLong;

        public IBDash(float _effectValue) : base(ItemType.IBDash, _effectValue)
        {
            TimeLong = _effectValue;
        }

        private ProgressCntrol pc;

        public override void BeginItem()
        {
            // Fever is reset to 0 first. The dash length and the progress span both use the fixed
            // 6 set here, not the value passed to the constructor.
            RoleLogic.m_pIns.SetFeverValue(0);
            float tFeverValue = 6;
            SpeedManager.m_pIns.StartDash(tFeverValue, 1);

            RoleRunLogic.m_pIns.SetEnableSorbCoin(true);

            MainPanelLogic.m_pIns.ShowLimitDash();

            pc = new ProgressCntrol(m_ItemType, tFeverValue);
        }

        public override void EndItem()
        {
            RoleRunLogic.m_pIns.SetEnableSorbCoin(false);

            MainPanelLogic.m_pIns.HideLimitDash();

            // The progress object is finished early only if it hasn't already run out on its own.
            if (pc != null && !pc.IsFinish())
            {
                pc.Finish();

                pc = null;
            }
        }

        public override void Update()
        {
            if (pc != null)
            {
                // 0 is passed because this progress isn't tied to distance, unlike IBPlane.
                pc.Update(0);
            }
        }

    }
    /// <summary>
    /// inside道具：HP上限增加
    /// </summary>
    public class IBMoreHP : IBItemBase
    {
        private float moreHP;


        public IBMoreHP(float _effectValue) : base(ItemType.IBMoreHP, _effectValue) {

            moreHP = _effectValue;

        }

        public override void BeginItem()
        {


            // The cap rises by a fixed 1.
            RoleRunLogic.m_pIns.AddUpperHP(1);

        }

    }
    /// <summary>
    /// inside道具：有可能刷出一次飞机
    /// </summary>
    public class IBPlane : IBItemBase
    {
        private ProgressCntrol pc;
        
        public IBPlane(float _effectValue) : base(ItemType.IBPlane, _effectValue) {}

        public override void BeginItem()
        {
            Vector3 tPos = SceneBuilder.m_pIns.CreateBeginPlaneRoad(500f);

            // The flight distance comes from ItemClassManager for this type rather than from the
            // constructor's value.
            float tDistance = ItemClassManager.m_pIns.GetItemEffectValue(m_ItemType);
            FlyControl.m_pIns.SetConditionFlyDistance(tDistance);
            CameraFocus.m_pIns.EnableChasedSatate();
            RoleControl.m_pIns.ModifyFlySpeed();

            RoleControl.m_pIns.PlaneAnim(true);

            FlyControl.m_pIns.SetBeginItemConf();
            // The progress starts at the run's current length, so Update can measure the distance
            // flown from that point.
            pc = new ProgressCntrol(m_ItemType, tDistance, RoleRunLogic.m_pIns.CurStatisticsInfo.Length);
        }

 

        public override void EndItem()
        {

            if (pc != null && !pc.IsFinish())
            {
                pc.Finish();
                pc = null;
            }
        }

        public override void Update()
        {
            if (pc != null)
            {
                pc.Update(RoleRunLogic.m_pIns.CurStatisticsInfo.Length);
            }
        }
    }







    
}
