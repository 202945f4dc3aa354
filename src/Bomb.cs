/*
 * Runs a short-lived trigger object that deletes itself after a random lifetime; anything entering
 * it notifies the main camera, spawns the explosion effect, may play a sound and is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class Bomb : MonoBehaviour
{
	float life;
	float BirthTime;

	public Bomb()
	{
		
		
	}
	
	public virtual void Start()
	{
		// Integer Range excludes the upper bound, so the lifetime is a whole 2 to 7 seconds.
		life = Random.Range(2, 8);
		BirthTime = Time.time;
		
	}
	
	public virtual void Update()
	{
		if (((Time.time - BirthTime)) > life)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		
	}
	
	public GameObject bombAnimation;
	
	public AudioClip exploisionSound;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		Camera.mainCamera.SendMessage("BombHit");
		UnityEngine.Object.Instantiate(bombAnimation, transform.position, Quaternion.identity);
		if (Menu.SoundCheck == true)
			this.audio.PlayOneShot(exploisionSound);
		UnityEngine.Object.Destroy(other.gameObject);
	}
	
}
