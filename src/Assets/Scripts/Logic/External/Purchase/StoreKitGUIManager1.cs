/*
 * Declares a GUI MonoBehaviour subclass with only an empty constructor and no behaviour of its
 * own.
 */
using UnityEngine;

public class StoreKitGUIManager:Prime31.MonoBehaviourGUI
{
	public StoreKitGUIManager() {
	}
}
