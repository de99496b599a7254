/*
 * When Vehicle enters during a started, uncrashed game, asks the game manager to prepare the
 * ending.
 */
using UnityEngine;

public class FinalFlagScript : MonoBehaviour {

    public GameSceneManager gm;
	void Start () {
	
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name.Equals("Vehicle") && !gm.vehicleCrashed && gm.gameStarted)
        {
            gm.EndGamePrep();
            
        }
    
    }
	
}
