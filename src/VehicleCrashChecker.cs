/*
 * On the first collision, disables itself and reports a crash to the GameSceneManager on the
 * GameController object; the crashed flag blocks repeat reports.
 */
using UnityEngine;


  public class VehicleCrashChecker : MonoBehaviour
  {
    public GameSceneManager gm;
    public bool crashed;


    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!crashed)
        {
             gm = GameObject.Find("GameController").GetComponent<GameSceneManager>();
            crashed = true;
            GetComponent<VehicleCrashChecker>().enabled = false;
            gm.VehicleCrashed();
        }
    }
}
