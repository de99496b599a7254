/*
 * Every half second after enabling, checks whether the particle system and its children are still
 * alive, then deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	
	public bool OnlyDeactivate;
	
	IEnumerator CheckIfAlive () {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) {
					this.gameObject.SetActive(false);
				}
				else {
					GameObject.Destroy(this.gameObject);
				}
				break;
			}
		}
	}
	
	void OnEnable () {
		// Runs on every enable, so an object that was only deactivated is watched again when
		// reactivated.
		StartCoroutine("CheckIfAlive");
	}
}
