/*
 * Integer item type constants, plus reflection helpers that map between a constant's field name
 * and its value.
 */
using System;
using System.Reflection;

namespace GameLogicNew.ItemLogic
{
	public class ItemType
	{
		public const int ICPDash = 1;
		public const int ICPJump = 2;
		public const int ICPCoin = 3;
		public const int ICPGem = 4;
		public const int ICPBoxFever = 5;
		public const int ICPMagnet = 0;
		public const int ICPPlane = 6;
		public const int ICPHealHP = 7;
		public const int ICPLottery = 8;
		public const int ICPShield = 9;
        //加材料包中药物获得道具
        public const int ICPTitanDrug = 10;
		//定义雷球道具
		public const int ICPLightning = 11;
	
		public const int IBDash = 100;
		public const int IBMoreHP = 101;
		public const int IBPlane = 102;
		
		public const int IPDash = 1000;
		public const int IPHealHP = 1001;
		public const int IPShield = 1002;
		/// <summary>
		/// These aliases share values with earlier constants, so several names map to one number.
		/// </summary>
		public const int ICPSuper = ICPPlane, ICPSeal = ICPDash, IBRocket = IBDash, IBClover = ICPBoxFever, IAPRecover = ICPHealHP;

        public static int GetTypeByName(string _typeName) {
            Type curType = typeof(ItemType);

            // A name with no public field makes GetField return null, and the cast below then
            // throws.
            FieldInfo curTypeField = curType.GetField (_typeName);

            return (int)curTypeField.GetValue (new ItemType());
        }

        /// <summary>
        /// Scans all public fields and returns the first whose value matches, so for an aliased
        /// value the answer depends on GetFields order; an unknown value gives an empty string.
        /// </summary>
        public static string GetNameByType(int _type) {
            Type curType = typeof(ItemType);

            FieldInfo[] curTypeFieldArr = curType.GetFields ();

            ItemType curItemTypeObj = new ItemType ();
            FieldInfo curField = null;
            for (int i = 0; i < curTypeFieldArr.Length; i++) {
                curField = curTypeFieldArr [i];

                if ((int)curField.GetValue (curItemTypeObj) == _type) {
                    return curField.Name;
                }
            }

            return string.Empty;
        }
	}
}
