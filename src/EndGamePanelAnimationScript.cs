/*
 * Slides the panel to zeroPos in one second with iTween, and the completion callback starts a
 * count from zero to coinCollected. Each frame the count moves 0.25 toward the total and shows its
 * integer part, and the next star scales up at 10, 20 and 30.
 */
using UnityEngine;
using UnityEngine.UI;


public class EndGamePanelAnimationScript : MonoBehaviour {

    public GameObject stars;
    public GameObject zeroPos;
    bool updateCoin;
    public float coinCollected;
    float currentCoin;
    float totalCoin;
    int starIndex = 1;

    public Text coinText; 
    public GameSceneManager gm;

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", zeroPos.transform.position, "time", 1f, "oncomplete", "StartAnimation", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
    }

    public void StartAnimation()
    {
        currentCoin = 0f;
        totalCoin = coinCollected;
        updateCoin = true;
    }

   
    void Update()
    {
        if (updateCoin) 
        {
            currentCoin = Mathf.MoveTowards(currentCoin, totalCoin, 0.25f);
            coinText.text = ((int)currentCoin).ToString();
            // For example, 25 coins passes 10 and 20, revealing two stars, and starIndex advancing
            // stops repeat matches.
            if (((int)currentCoin == starIndex * 10) && starIndex <= 3) 
            {
                iTween.ScaleTo(stars.transform.GetChild(starIndex - 1).GetChild(0).gameObject, Vector3.one, 1f);
                starIndex = starIndex + 1;
            }
            if (currentCoin == totalCoin) {
                updateCoin = false;
            }
        
        }
    
    
    }
    
}
