/*
 * Extension methods returning the largest or smallest key of an int-keyed dictionary by a linear
 * scan.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public static class ExMethod
	{
		/// <summary>
		/// Returns int.MinValue for an empty dictionary; keys {1, 2, 3} give 3.
		/// </summary>
		public static int GetMaxKey<T>(this IDictionary<int, T> dic)
		{
			int retKey = int.MinValue;

			foreach (KeyValuePair<int, T> kvp in dic)
			{
				if (kvp.Key > retKey)
				{
					retKey = kvp.Key;
				}
			}

			return retKey;
		}
		
		/// <summary>
		/// Returns int.MaxValue when the dictionary is empty.
		/// </summary>
		public static int GetMinKey<T>(this IDictionary<int, T> dic)
		{
			int retKey = int.MaxValue;

			foreach (KeyValuePair<int, T> kvp in dic)
			{
				if (kvp.Key <= retKey)
				{
					retKey = kvp.Key;
				}
			}

			return retKey;
		}
    }
}
