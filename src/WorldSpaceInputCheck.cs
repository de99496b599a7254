/*
 * Drops a physics-driven play button from above, waits until it comes to rest, then on a tap that
 * hits it spins it toward a target point while a particle effect follows it, and finally hands
 * control to the garage. StartAnimation arms the sequence, and Update then runs the settle check,
 * the tap check and the spin in that order, all sharing one timer. The component disables itself
 * when the spin ends, so StartAnimation is also what turns it back on.
 */
using UnityEngine;

public class WorldSpaceInputCheck : MonoBehaviour {

    private Vector2 rayCheckCacheVectorForFinger;
    public GameObject particleEffect;
    public GameObject playButton;
    public Transform playButtonLerpPos;
    /// <summary>
    /// Y position sampled every 0.1 seconds and compared with the current Y to detect that the
    /// button has stopped falling.
    /// </summary>
    private float prevPlayButtonPosY;
    /// <summary>
    /// Serves as the sampling clock while settling and as the growing spin speed afterwards, so
    /// each phase change resets it.
    /// </summary>
    private float timer=0;
    public GarageManager garageManager;
    private bool playButtonPositionCheckFlag = false;
    private bool checkInput = false;

    //Anim
    bool startRotate = false;
    Vector3 startPos;
    private void Awake()
    {
        startPos = playButton.transform.position;
    }
    void Update () {
        if (playButtonPositionCheckFlag)
        {
            timer += Time.deltaTime;
            if (timer >= 0.1f)
            {
                Debug.Log( playButton.transform.position.y);
                Debug.Log(prevPlayButtonPosY);
                // The button counts as resting only when its Y is exactly unchanged over one
                // sample and below zero, so the still moment at the spawn height of 11 never
                // counts.
                if (playButton.transform.position.y - prevPlayButtonPosY == 0 && playButton.transform.position.y < 0)
                {
                    checkInput = true;
                    // Static stops physics from moving the body, leaving the spin free to move it
                    // by transform.
                    playButton.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    playButtonPositionCheckFlag = false;
                    // The target keeps its own X but takes the resting Y, so the spin slides the
                    // button sideways at its landing height.
                    playButtonLerpPos.transform.position = new Vector2(playButtonLerpPos.transform.position.x, prevPlayButtonPosY);
                    
                }
                else
                {
                    prevPlayButtonPosY = playButton.transform.position.y;
                    timer = 0;

                }
            }
            
        }
		if (Input.GetMouseButtonDown (0) && checkInput)
        {
                rayCheckCacheVectorForFinger.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                rayCheckCacheVectorForFinger.y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
                // A zero-direction, zero-distance ray finds only colliders lying under the tap
                // point itself.
                RaycastHit2D playButtonCheckRaycast = Physics2D.Raycast(rayCheckCacheVectorForFinger, Vector2.zero, 0);
                if (playButtonCheckRaycast != false)
                {
                    if (playButtonCheckRaycast.collider != null)
                    {
                        if(playButtonCheckRaycast.collider.gameObject.GetComponent<TypeScript>()!=null)
                        {
                            if(playButtonCheckRaycast.collider.gameObject.name.Equals("PlayButton"))
                            {
                                timer = 0;
                                // Clearing checkInput ignores further taps until StartAnimation
                                // runs again.
                                checkInput = false;
                                particleEffect.SetActive(true);
                                startRotate = true;
                                garageManager.sm.PlaySound(13);
                                
                                
                            }
                        }
                    }
                }
            }
        if (startRotate)
        {
            timer += Time.deltaTime;
            particleEffect.transform.position = playButton.transform.GetChild(0).position;
            // Rotation and step size both grow with timer, so at timer 0.5 the button turns 7.5
            // degrees and moves up to 0.05 units in that frame.
            playButton.transform.Rotate(-Vector3.forward * timer *15f);
            playButton.transform.position = Vector3.MoveTowards(playButton.transform.position, playButtonLerpPos.position, 0.1f * timer);
            if (Vector3.Distance(playButton.transform.position,playButtonLerpPos.transform.position) < 0.1f)
            {
                particleEffect.GetComponent<ParticleSystem>().Stop();
                this.GetComponent<WorldSpaceInputCheck>().enabled = false;
                startRotate = false;
                garageManager.PlayButtonClicked();
            }
        }
        
    }
    public void StartAnimation()
    {
        // Spawned high at (0, 11) with no rotation so it falls under gravity once made Dynamic.
        playButton.transform.position = new Vector2(0, 11);
        playButton.transform.eulerAngles = Vector3.zero;
        this.GetComponent<WorldSpaceInputCheck>().enabled = true;
        // Deactivated but played, so the effect is primed yet hidden until a tap activates it.
        particleEffect.SetActive(false);
        particleEffect.GetComponent<ParticleSystem>().Play();
        playButton.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        playButton.SetActive(true);
        timer = 0;
        playButtonPositionCheckFlag = true;
        prevPlayButtonPosY = playButton.transform.position.y;
        Debug.Log(prevPlayButtonPosY);
    }
}
