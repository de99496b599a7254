/*
 * When the object named Vehicle enters while the game manager shows no crash, stores this position
 * as lastCheckPoint, plays a sound and shows the first child.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

    public GameSceneManager gm;
    public void Start () {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name.Equals("Vehicle") && !gm.vehicleCrashed)
        {
            gm.sm.PlaySound(17);
            gm.lastCheckPoint = transform.position;
            transform.GetChild(0).gameObject.SetActive(true);
            // Turning off the script and the collider makes each checkpoint fire only once.
            gameObject.GetComponent<CheckPoint>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }


    }
}
