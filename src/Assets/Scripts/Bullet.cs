/*
 * Flies along its forward axis at Speed units a second and destroys itself after LifeTime seconds;
 * while the game is paused it neither moves nor ages.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	[System.Serializable]
	public class BulletData
	{
		public int Strength = 1;
		public float Speed = 20f;
		public float LifeTime = 5f;
	}

	public BulletData Data = new BulletData();

	private float lifeTimer;

	void Update()
	{
		if (GameUIController.m_pIns.m_PauseGame)
			return;
		transform.position += transform.forward * Data.Speed * Time.deltaTime;
		lifeTimer += Time.deltaTime;
		if (lifeTimer >= Data.LifeTime)
		{
			DestroyBullet(0f);
		}
	}

	public void DestroyBullet(float _delay)
	{
		Destroy(gameObject, _delay);
	}
}
