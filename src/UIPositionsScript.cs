/*
 * Holds the two marker objects whose positions UIManager tweens an element between.
 */
using UnityEngine;

public class UIPositionsScript : MonoBehaviour {

    public GameObject startPosition;
    public GameObject finalPosition;
	
	void Awake()
    {
        
       
    }

}
