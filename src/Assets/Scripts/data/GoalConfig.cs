/*
 * Holds one level goal's type, description, hint text and unit as plain get/set properties, and
 * joins them into one tab-separated line.
 */
using System.Xml.XPath;


	public class GoalConfig 
	{
		#region 目标类型
		private LEVEL_GOAL_TYPE _goalType;
		#endregion
		
		#region 目标说明
		private string _goalDesc;
		#endregion
		
		#region 提示时所显示说明
		private string _showDesc;
		#endregion
		
		#region 单位
		private string _unit;
		#endregion
		
	    /// <summary>
		/// 目标类型
		/// </summary>
		public LEVEL_GOAL_TYPE GoalType
		{
			get{ return _goalType;}
			set{ _goalType = value;}
		}
		
		
		/// <summary>
		/// 目标说明
		/// </summary>
		public string GoalDesc
		{
			get{ return _goalDesc;}
			set{ _goalDesc = value;}
		}
		
		
		/// <summary>
		/// 提示时所显示说明
		/// </summary>
		public string ShowDesc
		{
			get{ return _showDesc;}
			set{ _showDesc = value;}
		}
		
		
		/// <summary>
		/// 单位
		/// </summary>
		public string Unit
		{
			get{ return _unit;}
			set{ _unit = value;}
		}
		
		
		
		public override string ToString()
		{
	        // The order is type, description, hint, unit. The enum prints as its name, and a null
	        // string adds nothing, so a goal with no hint text gives two adjacent tabs between
	        // description and unit.
	        return GoalType + "\t" + GoalDesc + "\t" + ShowDesc + "\t" + Unit;
	
	    }
	}
