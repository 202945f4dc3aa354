/*
 * Reports a hit or a miss to the main camera, based on the entering object's Player flag, then
 * destroys that object.
 */
using UnityEngine;

public class PlayerDestroy : MonoBehaviour {
	

	void Update () {
	
	}
	
	public void OnTriggerEnter(Collider other){
		if(((Player)other.GetComponent(typeof(Player))).isHit){	
			Camera.mainCamera.SendMessage("ContinueHit");			
		}else{
			Camera.mainCamera.SendMessage("MissHit");
		}
			Destroy (other.gameObject);		
		}
		public void Main() {
 	}
}
