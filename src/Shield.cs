/*
 * Lives 4 to 7 whole seconds, since the integer Random.Range excludes its maximum. It flips the z
 * velocity of any rigidbody entering its trigger, with sound when Menu.SoundCheck is on.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
	private float life ;
	private float BirthTime;
	public AudioClip reflectSound;
	
	void Start () {
		life = Random.Range(4,8);
		BirthTime = Time.time;
	}
	void Update () {
		if(Time.time - BirthTime >  life)
			Destroy(gameObject);
	}
		
		public void OnTriggerEnter(Collider other){
		
		Vector3 velocity = other.rigidbody.velocity;
		velocity.z = velocity.z * -1;
		other.rigidbody.velocity = velocity;
		if(Menu.SoundCheck == true)
			audio.PlayOneShot(reflectSound);	
		}
		public void Main() {
	}
}
