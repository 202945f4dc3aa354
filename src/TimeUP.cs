/*
 * Starts with its material fully transparent. Each frame it moves 0.05 units along negative z and
 * raises alpha by 0.05, and it is destroyed two seconds after Start.
 */
using UnityEngine;

public class TimeUP : MonoBehaviour {

	private float life = 2;
	private float BirthTime;
	
	void Start () {
		BirthTime = Time.time;
		renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,0);
	}
	void Update () {
		if(Time.time - BirthTime >  life)
			Destroy(gameObject);
		transform.position = new Vector3(transform.position.x,transform.position.y , transform.position.z - 0.05f);
		// Alpha rises per frame, so it passes 1 after 20 frames, about a third of a second at 60
		// fps.
		renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,renderer.material.color.a + 0.05f);
	}
	public void Main() {
 	}
}
