/*
 * Marks a part button as unlocked at start. The object's name is parsed as its index into the
 * unlock array picked by the first true part flag, and an unlocked part gets a white image with
 * its first child hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehiclePartLockChecker : MonoBehaviour
{
    public bool body;
    public bool wheel;
    public bool exh;
    public bool spo;
    public bool top;
    public bool horn;
    public bool turbo;

    public GameSettings gameController;
    public int index;

    void Start()
    {
        // A name that is not an integer throws FormatException here; an index past the chosen
        // array's end throws when that array is read.
        index = int.Parse(gameObject.name);
        bool unlocked = false;

        // Flags are tested in order, so when several are set only the first counts; a body part,
        // or an object with no flag set, keeps its default look.
        if (body)
        {

        }
        else if (wheel)
        {
            if (gameController.gamePrefs.vehicleWheelPartsUNLockedStatus[index] == true)
                unlocked = true;
        }
        else if (exh)
        {
            if (gameController.gamePrefs.vehicleExPartsUNLockedStatus[index] == true)
                unlocked = true;
        }
        else if (spo)
        {
            if (gameController.gamePrefs.vehicleSpoilerPartsUNLockedStatus[index] == true)
                unlocked = true;
        }
        else if (top)
        {
            if (gameController.gamePrefs.vehicleTopPartsUNLockedStatus[index] == true)
                unlocked = true;
        }
        else if (horn)
        {
            if (gameController.gamePrefs.vehicleHonkPartsUNLockedStatus[index] == true)
                unlocked = true;
        }
        else if (turbo)
        {
            if (gameController.gamePrefs.vehicleTurboPartsUNLockedStatus[index] == true)
                unlocked = true;
        }


        if (unlocked)
        {
            gameObject.GetComponent<Image>().color = Color.white;
            transform.GetChild(0).gameObject.SetActive(false);
        }

    }


}
