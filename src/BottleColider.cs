/*
 * Handles the player object passing a bottle. A pass within half a unit of the bottle's x breaks
 * it once, adds to the saved score and spawns pop-up text. A pass outside that band only plays the
 * hit sound and a sway animation, with the direction chosen by the side it fell on.
 */
using UnityEngine;

[System.Serializable]
public class BottleColider : MonoBehaviour
{
	public int myPosition;
	
	public bool isBroken;
	
	public AudioClip BreakSound;
	
	public AudioClip HitSound;
	
	public TextMesh scorePop;
	
	public TextMesh yesPop;
	
	public TextMesh bravoPop;
	
	public Transform yesPos;
	
	public Transform bravoPos;
	
	public virtual void Start()
	{
		isBroken = false;
		
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Only the object with this exact clone name counts, and a broken bottle ignores every
		// later entry.
		if (other.gameObject.name==("Player3(Clone)") && !isBroken)
		{
			// A player left of x − 0.5 gets RightAnimate, and one right of x + 0.5 gets
			// LeftAnimate.
			if (other.transform.position.x >= (this.transform.position.x - 0.5f))
			{
				if (other.transform.position.x <= (this.transform.position.x + 0.5f))
				{
					isBroken = true;
					if (Menu.SoundCheck == true)
					{
						this.audio.PlayOneShot(BreakSound);
					}
					
					((Player)other.GetComponent(typeof(Player))).isHit = true;
					Camera.mainCamera.SendMessage("GotHit", myPosition);
					int increment = PlayerPrefs.GetInt("IncrementScore", 1);
					// The text is set on the referenced TextMesh before Instantiate so that the
					// spawned copy shows the increment.
					scorePop.text = increment.ToString();
					int score = PlayerPrefs.GetInt("Score") + increment;
					UnityEngine.Object.Instantiate(scorePop, this.transform.position, Quaternion.identity);
					PlayerPrefs.SetInt("Score", score);
					// Increments below 4 spawn the yes pop-up and larger ones the bravo pop-up;
					// for example, Score 10 with IncrementScore 2 stores 12 and shows yes.
					if (increment < 4)
					{
						UnityEngine.Object.Instantiate(yesPop, yesPos.position, Quaternion.identity);
					}
					else
					{
						UnityEngine.Object.Instantiate(bravoPop, bravoPos.position, Quaternion.identity);
					}
					
				}
				else
				{
					if (Menu.SoundCheck == true)
					{
						this.audio.PlayOneShot(HitSound);
					}
					
					this.animation.Play("LeftAnimate");
				}
				
			}
			else
			{
				if (Menu.SoundCheck == true)
				{
					this.audio.PlayOneShot(HitSound);
				}
				
				this.animation.Play("RightAnimate");
			}
			
		}
		
	}
	
}
