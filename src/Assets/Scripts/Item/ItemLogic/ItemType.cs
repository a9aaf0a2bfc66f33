using System;
using System.Reflection;

namespace GameLogicNew.ItemLogic
{
	public class ItemType
	{
		public static readonly int ICPDash = 1;
		public static readonly int ICPJump = 2;
		public static readonly int ICPCoin = 3;
		public static readonly int ICPGem = 4;
		public static readonly int ICPBoxFever = 5;
		public static readonly int ICPMagnet;
		public static readonly int ICPPlane = 6;
		public static readonly int ICPHealHP = 7;
		public static readonly int ICPLottery = 8;
		public static readonly int ICPShield = 9;
        //加材料包中药物获得道具
        public static readonly int ICPTitanDrug = 10;
		//定义雷球道具
		public static readonly int ICPLightning = 11;
	
		public static readonly int IBDash = 100;
		public static readonly int IBMoreHP = 101;
		public static readonly int IBPlane = 102;
		
		public static readonly int IPDash = 1000;
		public static readonly int IPHealHP = 1001;
		public static readonly int IPShield = 1002;

        public static int GetTypeByName(string _typeName) {
            Type curType = typeof(ItemType);

            FieldInfo curTypeField = curType.GetField (_typeName);

            return (int)curTypeField.GetValue (new ItemType());
        }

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
