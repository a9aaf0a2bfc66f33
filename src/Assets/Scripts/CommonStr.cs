/*
 * Holds shared tag and name strings as instance fields of one lazily created object that callers
 * reach through Instance.
 */
using UnityEngine;

public class CommonStr {
	static CommonStr instance;
	public string FlowerCarStr = "FlowerCar";
	public string CarStr = "Car";
	public string BridgeStr = "Bridge";
	public string DeathStr = "Death";
	public string RivalStr = "Rival";
	public string PlayerStr = "Player";
	public string WeaponStr = "Weapon";
	public string BossWeaponStr = "BossWeapon";

	public string BounceTrickStr = "BounceTrick";
	public string DeBounceTrickStr = "DeBounceTrick";
	public string AccelerateTrickStr = "AccelerateTrick";
	public string DecelerateTrickStr = "DecelerateTrick";
	public string MudTrickStr = "MudTrick";
	public string SlowActionStr = "SlowAction";

	public string Monster = "ChestMonster";
	public string CameraRoot = "CameraRoot";
	public string Road = "Road";

	private CommonStr () {
	}
	
	private static readonly object lockHelper = new object();

	/// <summary>
	/// Double-checked locking: the outer null test skips the lock once the object exists, and the
	/// inner test stops two threads that both saw null from each building one. With the private
	/// constructor, this getter is the only way to get an object.
	/// </summary>
	public static CommonStr Instance {
		get {
			if (instance == null) {
				lock (lockHelper) {
					if (instance == null) {
						instance = new CommonStr ();
					}
				}
				
			}
			return instance;
		}
		private set {
		}
	}
}
