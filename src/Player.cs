/*
 * Holds a hit flag that Start clears and getHit sets; PlayerDestroy reads it.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	public bool isHit  = false;

	void Start () {
		isHit = false;
	}
	public void getHit(){
			isHit = true;
		}
	public void Main() {
	}
}
