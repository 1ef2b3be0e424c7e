/*
 * Hitbox trigger that passes its fixed damage to the linked CockController when an enemy-tagged
 * leg collider enters.
 */
using UnityEngine;

public class takeDameCock : MonoBehaviour
{

	public CockController cock;
	public bool head;
	public float dame;

	private void OnTriggerEnter(Collider coli) {
		if(coli.name.Equals("Left_Leg") || coli.name.Equals("Right_Leg")){
			if(coli.CompareTag("enemy")){
				if(head){
					cock.takeDameHead(dame);
				}else{
					cock.takeDameBody(dame);
				}
			}
		}
	}
}
