/*
 * Forwards damage to a CockEnemy when a Player-tagged leg collider enters this trigger.
 */
using UnityEngine;

public class takeDameEnemy : MonoBehaviour
{

	public float dame;
	public bool head;
	public CockEnemy cock;

	private void OnTriggerEnter(Collider coli) {
		if(coli.name.Equals("Left_Leg")){
			if(coli.CompareTag("Player")){
				// Head hits are routed by which leg struck; body hits ignore the leg.
				if(head){
					cock.takeDameLeftLeg(dame);
				}else{
					cock.takeDameBody(dame);
				}
			}
		}else if(coli.name.Equals("Right_Leg")){
			if(coli.CompareTag("Player")){
				if(head){
					cock.takeDameRightLeg(dame);
				}else{
					cock.takeDameBody(dame);
				}
			}
		}


	}
}
