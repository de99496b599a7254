/*
 * Runs a loading screen on unscaled time, so it keeps going while timeScale is zero. Every
 * blinkTimer seconds one more of the first three lights turns on. Meanwhile child 0's Image fills
 * linearly over three seconds; once the fill passes 0.98, the third light is forced on and
 * sceneName is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingAnimation : MonoBehaviour {

	// Use this for initialization
    public string sceneName;
    private int lightIndex=0;
	public GameObject[] lights;
    public bool startAnimation;
    public bool allLightsOn;
    public float blinkTimer;
    private float timer;
    private float generalTimer;
    private int timesOfBlink;
    public GameSceneManager gm;
    public bool goingToNextScene;

    public Text tipText;
    public string[] tips;
    void Start () {
        startAnimation = true;
        if (goingToNextScene) {
            // The tip panel is hidden in both cases; only the other case also clears the tip text.
            tipText.gameObject.transform.parent.gameObject.SetActive(false);
        } else {

            tipText.gameObject.transform.parent.gameObject.SetActive(false);
            tipText.text = string.Empty;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (startAnimation) {

            generalTimer += Time.unscaledDeltaTime;
            timer += Time.unscaledDeltaTime;
            if (timer >= blinkTimer && !allLightsOn) {
                timer = 0;
                lights[lightIndex].SetActive(true);
                lightIndex++;
                // Stopping at three keeps lightIndex from reaching lights[3], so later lights are
                // never lit here.
                if (lightIndex == 3)
                    allLightsOn = true;
            }
            // Fill is generalTimer / 3 and is clamped by Lerp; at 1.5 s the fill is 0.5, and it
            // passes 0.98 at about 2.94 s.
            transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = Mathf.Lerp(0f, 1f, generalTimer / 3f);
            if (transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount > 0.98f) {
                lights[2].SetActive(true);
                SceneManager.LoadScene(sceneName);
            }
        }
	}
}
