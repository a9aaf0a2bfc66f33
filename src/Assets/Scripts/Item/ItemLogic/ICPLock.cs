/*
 * Implements two timed pickups whose length comes from the effect value. That value is lengthened
 * by the MoreTime4Item skill when the role has it, then multiplied by the VIP PropExTimeLongRate.
 * ICPTitanDrug keeps the role in titan form while its timer and ProgressCntrol run, and
 * ItemModuleManager can extend or reset it while it is active. ICPLightning first calls
 * PreLightning on every active NPC and waits RoleRunLogic.LightningTime. It then counts its own
 * duration before clearing BeInLightning on those NPCs.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogicNew.ItemLogic;

namespace GameLogicNew.ItemLogic
{
    #region ICPTitanDrug

    public class ICPTitanDrug : ICPItemBase
    {
        public float TimeLong;
        private float timer;

        private ProgressCntrol pc;

       public   ICPTitanDrug(float _effectValue) : base(ItemType.ICPTitanDrug, _effectValue)
        {
            if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.MoreTime4Item))
            {
                SkillMoreTime4Item tSkill = (SkillMoreTime4Item)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.MoreTime4Item);
                _effectValue = tSkill.UseMoreTime4ItemSkill(_effectValue);
            }
            // Example: a base of 7 s with a rate of 1.5 lasts 10.5 s.
            _effectValue *= Singleton<VipRunningData>.Instance.GetVipInfo().PropExTimeLongRate;
            TimeLong = _effectValue;
        }

        public override void BeginItem()
        {
            RoleRunLogic.m_pIns.BeInTitan = true;
            pc = new ProgressCntrol(m_ItemType, TimeLong);
        }

        public override void EndItem()
        {
            // pc doubles as the active flag: EndItem acts only once per BeginItem, and after that
            // Update does nothing.
            if (pc != null)
            {
                RoleRunLogic.m_pIns.BeInTitan = false;
                // Leaving titan form grants the invincible state.
                RoleRunLogic.m_pIns.UseInvincibleState();

                if (!pc.IsFinish())
                {
                    pc.Finish();
                }

                pc = null;
			}
			
        }

        public override void Update()
        {
            if (pc != null)
            {
                timer += Time.deltaTime;

                pc.Update(0);
               

                // The drug stops when either the local timer or the progress object reaches its
                // end.
                if (timer >= TimeLong||pc.IsEnd())
                {
                    EndItem();

                }
            }
        }


        /// <summary>
        /// BeginItem must have run first, since pc is used directly; this extends both the progress
        /// and the total length.
        /// </summary>
        public void AddCondition(float _deltaCondition)
        {
            pc.AddCondition(_deltaCondition);
            TimeLong += _deltaCondition;
        }

        public void RefreshCondition(float _conditionNew)
        {
            // Sets the remaining time to the new value rather than adding to it. With TimeLong 7
            // and timer 5, 2 s remain, so a new 7 adds 5 to the progress; TimeLong becomes 7 and
            // the timer restarts.
            float tDelta = _conditionNew - (TimeLong - timer);
            pc.AddCondition(tDelta);
            TimeLong = _conditionNew;
            timer = 0;
        }


        public bool IsFinish()
        {
            // A drug that was never begun, or has already ended, counts as finished.
            if (pc == null) return true;
            else
                return pc.IsEnd();


        }


        }


    #endregion


    #region ICPLightning

    public class ICPLightning : ICPItemBase
    {
        public float TimeLong;
        private bool enableLightning;
        private float lightningTimer;
        private float timer;
        public ICPLightning(float _effectValue) : base(ItemType.ICPLightning, _effectValue)
        {
            if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.MoreTime4Item)) { 
                SkillMoreTime4Item tSkill = (SkillMoreTime4Item)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.MoreTime4Item);
                _effectValue = tSkill.UseMoreTime4ItemSkill(_effectValue);
            }
            _effectValue *= Singleton<VipRunningData>.Instance.GetVipInfo().PropExTimeLongRate;
            TimeLong = _effectValue;
            // Starts true, but BeginItem turns it off to open the warm-up.
            enableLightning = true;
        }

        public override void BeginItem()
        {
            foreach (KeyValuePair<PKNPCType, PKCurNPC> tPair in PKLogic.m_pIns.CurNPCMap)
            {
                if (tPair.Value.NPC4ThisTurn.activeSelf)
                {
                    PKControl tPK = tPair.Value.NPC4ThisTurn.GetComponent<PKControl>();
                    tPK.PreLightning();
                }
            }

            // The warm-up of RoleRunLogic.LightningTime begins here; the TimeLong countdown starts
            // only after it.
            enableLightning = false;
            lightningTimer = 0;
            timer = 0;
        }

        public override void EndItem()
        {
            foreach (KeyValuePair<PKNPCType, PKCurNPC> tPair in PKLogic.m_pIns.CurNPCMap)
            {
                if (tPair.Value.NPC4ThisTurn.activeSelf)
                {
                    PKControl tPK = tPair.Value.NPC4ThisTurn.GetComponent<PKControl>();
                    tPK.BeInLightning = false;
                }
            }
        }

        public override void Update()
        {

            if (!enableLightning)
            {
                if (lightningTimer < RoleRunLogic.LightningTime)
                {
                    lightningTimer += Time.deltaTime;
                }
                else
                {
                    // This is set on the frame after the warm-up timer passes the limit.
                    enableLightning = true;
                }
            }

            if (enableLightning && lightningTimer >= RoleRunLogic.LightningTime)
            {
                timer += Time.deltaTime;

                // Total time from BeginItem is about LightningTime plus TimeLong, for example 20 s
                // of effect after the warm-up.
                if (timer >= TimeLong)
                {
                    EndItem();
                }
            }
        }

        public  bool IsFinish()
        {
            // Counts only the timer after the warm-up, so the item is not finished during the
            // warm-up.
            return (timer >= TimeLong);
        }
    }
    #endregion




}
