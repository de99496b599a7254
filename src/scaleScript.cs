/*
 * Scales the object uniformly to x and back forever, each linear leg lasting f seconds.
 */
using UnityEngine;

public class scaleScript : MonoBehaviour {
    public float x;
    public float f;

    void Start () {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", x, "y", x, "z", x, "looptype", iTween.LoopType.pingPong,"easetype", iTween.EaseType.linear, "time", f));
    }

}
