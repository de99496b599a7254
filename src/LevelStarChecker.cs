/*
 * Sets up one level-select button from saved progress, using the GameObject's name as the level
 * number that indexes levelUnlocked and levelStarts. A locked level shows child 2 and disables the
 * button. An unlocked level writes its number into child 1's Text and lights one star per earned
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelStarChecker : MonoBehaviour {

	// Use this for initialization
    private int levelID;
    public GameSettings gameSettings;
	void Start () {
        // int.Parse throws if the object's name is not a number.
        levelID = int.Parse(gameObject.name);
        CheckLevelIsUnlocked();
	}

    private void ActivateStars()
    {
        int starsCount = gameSettings.gamePrefs.levelStarts[levelID];
        for (int i = 0; i < starsCount; i++)
        {
            // Star i is the first child of the i-th child under child 0, so the saved count must
            // not exceed the number of star slots.
            transform.GetChild(0).GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    private void CheckLevelIsUnlocked()
    {
        if (!gameSettings.gamePrefs.levelUnlocked[levelID])
        {
            transform.GetChild(2).gameObject.SetActive(true);
            gameObject.GetComponent<Button>().interactable =false;
        }
        else
        {
            transform.GetChild(1).gameObject.GetComponent<Text>().text = gameObject.name;
            ActivateStars();
        }
    }
}
