/*
 * Any collider entering reports a crash to GameController's GameSceneManager, once the game has
 * started and no crash is recorded.
 */
using UnityEngine;

public class FallTrigger : MonoBehaviour {

    public GameSceneManager gm;
	void OnTriggerEnter2D(Collider2D coll)
    {
        gm = GameObject.Find("GameController").GetComponent<GameSceneManager>();
        if (gm.gameStarted && !gm.vehicleCrashed)
        {
            gm.VehicleCrashed();
        }
    }
}
