/*
 * Drives a two-wheeled 2D vehicle from the left and right flags on GameSceneManager. In
 * FixedUpdate each grounded wheel's joint motor is set to speed times movement times mult, with a
 * fixed torque cap; with no input both motors are switched off. While both wheels are off the
 * ground, input or the last pressed direction turns the body and adds to flipRotation, reporting a
 * flip each time it reaches 200. WheelColliderScript sets the ground flags and resets
 * flipRotation, and triggers tagged 99 are collected as coins.
 */
using UnityEngine;
using System.Collections;

public class Vehicle2DController : MonoBehaviour
{
    public WheelJoint2D frontwheel;
    public WheelJoint2D backwheel;

    public float speedF = 1200f;
    public float speedB = 1200f;

    public JointMotor2D motorFront;
    public JointMotor2D motorBack;

    public float movement;
    public float torqueF = 7000;
    public float torqueB = 7000;
    public float carRotationSpeed = 160;


    public bool left;
    public bool right;

    public bool vehicleCrashed = false;
    public bool gameOver = false;

    public bool fronWheelOnGround = false;
    public bool backWheelOnGround = false;

    public int coinCount = 0;

    /// <summary>
    /// Motor speed multiplier; while useTurbo is set, FixedUpdate eases it toward 1 by
    /// Time.deltaTime per step.
    /// </summary>
    public float mult = 1;

    Rigidbody2D rb;
    public GameSceneManager gameSceneManager;
    #region tilt

    Quaternion prevRotation;
    Quaternion currRotation;
    float deltaValue;
    bool rotationOn = false;
    /// <summary>
    /// Rotation gathered in the air; ground contact and each counted flip reset it to 0.
    /// </summary>
    public float flipRotation = 0;

    public bool useTurbo = false;

    public GameObject coinLerpPos;
    #endregion

    // Use this for initialization
    void Start()
    {
        // Inspector values are overwritten here, so speeds always start at 1200 and torques at
        // 7000.
        speedF = 1200;
        speedB = 1200;
        torqueF = torqueB = 7000;
        rb = GetComponent<Rigidbody2D>();
        // Child 2's local position serves as the centre of mass; FixedUpdate reapplies it each
        // step, so moving that child changes handling.
        rb.centerOfMass = transform.GetChild(2).transform.localPosition;
        prevRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // Space triggers turbo only while time runs, so a paused game with timeScale 0 ignores it.
        if (Input.GetKeyDown(KeyCode.Space) && Time.timeScale > 0)
        {
            UseTurbo();
        }
    }

    void FixedUpdate()
    {

        if ((gameSceneManager.left == true || gameSceneManager.right == true))
        {
            // Only a wheel touching ground gets new motor settings; a wheel in the air keeps the
            // motor state it last had.
            if (fronWheelOnGround)
            {
                flipRotation = 0;
                // Example: speedF 1200, movement 1 and mult 1 give motorSpeed 1200; movement -1
                // gives -1200 and spins the wheel the other way.
                motorFront.motorSpeed = speedF * movement * mult;
                motorFront.maxMotorTorque = torqueF;
                // JointMotor2D is a struct, so the edited copy must be assigned back to the joint
                // to take effect.
                frontwheel.motor = motorFront;
                frontwheel.useMotor = true;
            }

            if (backWheelOnGround)
            {
                flipRotation = 0;
                motorBack.motorSpeed = speedB * movement * mult;
                motorBack.maxMotorTorque = torqueB;
                backwheel.motor = motorBack;
                backwheel.useMotor = true;
            }
        }
        else
        {
            movement = 0;
            frontwheel.useMotor = false;
            backwheel.useMotor = false;
        }

        if (useTurbo == true)
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, so with 0.02 s steps a
            // mult of 2 returns to 1 after 50 steps, about one second.
            mult = Mathf.MoveTowards(mult, 1, Time.deltaTime);
        }

        // Held buttons turn the body at a quarter of carRotationSpeed per second; with no button
        // held, the last direction keeps turning it more slowly, at a ninth.
        if (!fronWheelOnGround && !backWheelOnGround)
        {
            #region modern

            if (gameSceneManager.right == true)
            {
                transform.eulerAngles = new Vector3(0, 0,
                    transform.rotation.eulerAngles.z + carRotationSpeed * Time.fixedDeltaTime / 4);
                // flipRotation grows at half of carRotationSpeed per second whatever the turn
                // rate: at 160 and 0.02 s it adds 1.6 per step, reaching 200 after 125 steps, 2.5
                // seconds in the air.
                flipRotation += carRotationSpeed * Time.fixedDeltaTime / 2;
                if (Mathf.Abs(flipRotation) >= 200)
                {
                    flipRotation = 0;
                    SuccesfullFlip();
                }
            }
            else if (gameSceneManager.left == true)
            {
                transform.eulerAngles = new Vector3(0, 0,
                    transform.rotation.eulerAngles.z + -carRotationSpeed * Time.fixedDeltaTime / 4);
                flipRotation -= carRotationSpeed * Time.fixedDeltaTime / 2;
                if (Mathf.Abs(flipRotation) >= 200)
                {
                    flipRotation = 0;
                    SuccesfullFlip();
                }
            }
            else if (gameSceneManager.lastButtonIsRight == 1)
            {
                transform.eulerAngles = new Vector3(0, 0,
                    transform.rotation.eulerAngles.z + carRotationSpeed * Time.fixedDeltaTime / 9);
                flipRotation += carRotationSpeed * Time.fixedDeltaTime / 2;
                if (Mathf.Abs(flipRotation) >= 200)
                {
                    flipRotation = 0;
                    SuccesfullFlip();
                }
            }
            else if (gameSceneManager.lastButtonIsRight == 0)
            {
                transform.eulerAngles = new Vector3(0, 0,
                    transform.rotation.eulerAngles.z + -carRotationSpeed * Time.fixedDeltaTime / 9);
                flipRotation -= carRotationSpeed * Time.fixedDeltaTime / 2;
                if (Mathf.Abs(flipRotation) >= 200)
                {
                    flipRotation = 0;
                    SuccesfullFlip();
                }
            }


            #endregion
        }
        else
        {

        }

        rb.centerOfMass = transform.GetChild(2).transform.localPosition;
    }

    /// <summary>
    /// Only type 99 counts, and only once the game has started and before a crash. The collider is
    /// disabled first so the same coin cannot count twice; the coin is then parented to
    /// coinLerpPos, tweened to that local origin while shrinking, and deactivated by DisableCoin
    /// when the move ends.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.GetComponent<TypeScript>())
        {
            int type = coll.gameObject.GetComponent<TypeScript>().type;
            if (type == 99 && !gameSceneManager.vehicleCrashed && gameSceneManager.gameStarted)
            {
                coll.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                coll.gameObject.transform.parent = coinLerpPos.transform;
                iTween.ScaleTo(coll.gameObject, iTween.Hash("x", 0, "y", 0, "time", 6f));
                iTween.MoveTo(coll.gameObject, iTween.Hash("x", 0, "y", 0, "time", .5f, "oncomplete", "DisableCoin", "oncompletetarget", gameObject, "oncompleteparams", coll.gameObject, "easetype", iTween.EaseType.easeInOutSine, "islocal", true));
                coinCount++;
                // Sound id 11 indexes SoundManager.sounds.
                gameSceneManager.sm.PlaySound(11);
                gameSceneManager.cointext.text = coinCount.ToString();
            }
        }

    }

    public void ResetRotation()
    {
        flipRotation = 0;
    }

    public void SuccesfullFlip()
    {
        gameSceneManager.VehicleFlip();

    }

    public void UseTurbo()
    {
        // Force is applied once, along the vehicle's facing direction transform.right.
        GetComponent<Rigidbody2D>().AddForce(250000 * transform.right);
        StartCoroutine(TurboTimer());
        transform.GetChild(8).GetChild(0).gameObject.SetActive(true);
    }
    /// <summary>
    /// After one second, clears useTurbo and hides the turbo effect under child 8 that UseTurbo
    /// showed.
    /// </summary>
    IEnumerator TurboTimer ()
    {
        yield return new WaitForSeconds(1);
        useTurbo = false;
                transform.GetChild(8).GetChild(0).gameObject.SetActive(false);
    }
    void DisableCoin(GameObject coin)
    {
        coin.SetActive(false);
    }
}
