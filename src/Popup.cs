/*
 * Floats its object up and fades it a little every frame, then destroys it two seconds after
 * Start.
 */
using UnityEngine;

public class Popup : MonoBehaviour {

	private float life = 2;
	private float BirthTime;
	
	// Use this for initialization
	void Start () {
		BirthTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - BirthTime >  life)
			Destroy(gameObject);
		transform.position = new Vector3(transform.position.x, transform.position.y  + 0.02f, transform.position.z );
		// Alpha drops by 0.02 per frame rather than per second, so it reaches zero after 50
		// frames, under a second at 60 fps.
		renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,renderer.material.color.a - 0.02f);
	}
	public void Main() {
 	}
}
