/*
 * Slides menu panels and buttons between two marker positions with iTween, one group for each
 * screen: vehicle select, customize, level select and start menu. Each animated object carries a
 * UIPositionsScript whose startPosition gives the hidden place and finalPosition the shown place.
 * Showing activates the object and tweens it to finalPosition; hiding tweens it back to
 * startPosition. iTween callbacks on this object finish each move: ActivateButtonInteraction makes
 * a Button clickable when it arrives, and DisableUI deactivates an object when it leaves. Tweens
 * last half a second with sine easing, so these state changes land that long after the call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    //Main SelectPanel;
    public GameObject nextVehicleButton;
    public GameObject prevVehicleButton;
    public GameObject buyButton;
    public GameObject playButton;
    public GameObject coinText;

    public GameObject contumizePanel;
    public GameObject mainMenuPlayButton;
    public GameObject backButton;
    public GameObject backButton2;
    public GameObject levelSelectMenu;
    public GameObject mainPlayButton;
    public GameObject soundButton;
    public GameObject sfxButton;
    public GameObject garageBackground;
    public GameObject playBackground;
    public GameObject playEk;
    bool customizingVehicle = false;


    /// <summary>
    /// Found in Start on the object named GAv3; each scene that runs this logs its name as a screen
    /// view.
    /// </summary>
    public GoogleAnalyticsV3 googleAnalytics;


    void Start()
    {
        googleAnalytics =
            GameObject.Find ("GAv3").GetComponent<GoogleAnalyticsV3>();
        googleAnalytics.LogScreen (Application.loadedLevelName);
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region VehicleSelect

    /// <summary>
    /// True shows the play, coin and back elements; false hides those plus the buy and arrow
    /// buttons. Horizontal elements tween only x and the buy button only y, so the other axis keeps
    /// its layout position.
    /// </summary>
    public void VehicleSelectPanelUI(bool status)
    {
        if (status == true)
        {
            playButton.SetActive(true);
            coinText.SetActive(true);
            backButton.SetActive(true);

            // The callback gets the play button's first child, so it is that child's Button, not
            // the outer object, that becomes interactable.
            iTween.MoveTo(playButton, iTween.Hash("x", playButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", playButton.transform.GetChild(0).gameObject, "easetype", iTween.EaseType.easeInOutSine));
            // ActivateButtonInteraction checks for a Button, so the coin text passed here is left
            // alone if it has none.
            iTween.MoveTo(coinText, iTween.Hash("x", coinText.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", coinText, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(backButton, iTween.Hash("x", backButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", backButton, "easetype", iTween.EaseType.easeInOutSine));

        }
        else
        { //Close
            // The buy button is hidden here as well, even if BuyButton never showed it; DisableUI
            // then deactivates it.
            iTween.MoveTo(buyButton, iTween.Hash("y", buyButton.GetComponent<UIPositionsScript>().startPosition.transform.position.y, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", buyButton, "easetype", iTween.EaseType.easeInOutSine));
            // DisableUI receives the whole play button, so the outer object is switched off, not
            // the child that was made interactable.
            iTween.MoveTo(playButton, iTween.Hash("x", playButton.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", playButton.gameObject, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(coinText, iTween.Hash("x", coinText.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", coinText, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(backButton, iTween.Hash("x", backButton.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", backButton, "easetype", iTween.EaseType.easeInOutSine));
            // Arrow buttons use their own hide path, which also blocks clicks at once.
            NextVehicleButton(false);
            PrevVehicleButton(false);
        }
    }

    /// <summary>
    /// Opening stops any tween still running on the coin text and play button, so a half-finished
    /// hide cannot fire DisableUI later and switch them off after this show.
    /// </summary>
    public void OpenCostumizePanel(bool status)
    {
        if (status == true)
        {
            contumizePanel.SetActive(true);
            coinText.SetActive(true);
            backButton2.SetActive(true);
            playButton.SetActive(true);

            iTween.Stop(coinText);
            iTween.Stop(playButton);


            // Grandchild of the play button toggled with the panel: shown on open, hidden on
            // close.
            playButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            iTween.MoveTo(playButton, iTween.Hash("x", playButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", playButton.transform.GetChild(0).gameObject, "easetype", iTween.EaseType.easeInOutSine));
            // The panel has no callback, so it stays active when closed and is only moved back to
            // its start x.
            iTween.MoveTo(contumizePanel, iTween.Hash("x", contumizePanel.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(coinText, iTween.Hash("x", coinText.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", coinText, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(backButton2, iTween.Hash("y", backButton2.GetComponent<UIPositionsScript>().finalPosition.transform.position.y, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", backButton2, "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            // The play button is deactivated at once on close rather than after its slide.
            playButton.SetActive(false);
            playButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

            iTween.MoveTo(contumizePanel, iTween.Hash("x", contumizePanel.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(playButton, iTween.Hash("x", playButton.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", playButton, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(backButton2, iTween.Hash("y", backButton2.GetComponent<UIPositionsScript>().startPosition.transform.position.y, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", backButton2, "easetype", iTween.EaseType.easeInOutSine));
        }
    }

    /// <summary>
    /// iTween oncomplete target; receives the object named in oncompleteparams. Objects without a
    /// Button are left unchanged.
    /// </summary>
    void ActivateButtonInteraction(GameObject UIObject)
    {
        if (UIObject.GetComponent<Button>())
        {
            UIObject.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// iTween oncomplete target for hide tweens; the object rests at its start position, inactive,
    /// until a show call activates it again.
    /// </summary>
    void DisableUI(GameObject UIObject)
    {
        UIObject.SetActive(false);
    }

    /// <summary>
    /// Showing activates the button first so the tween can run; the Button becomes interactable
    /// only when the slide ends. Hiding blocks clicks right away, before the slide begins.
    /// </summary>
    public void NextVehicleButton(bool status)
    {
        if (status == true)
        {
            nextVehicleButton.SetActive(true);
            iTween.MoveTo(nextVehicleButton, iTween.Hash("x", nextVehicleButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", nextVehicleButton, "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            nextVehicleButton.GetComponent<Button>().interactable = false;
            iTween.MoveTo(nextVehicleButton, iTween.Hash("x", nextVehicleButton.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", nextVehicleButton, "easetype", iTween.EaseType.easeInOutSine));
        }
    }

    public void PrevVehicleButton(bool status)
    {
        if (status == true)
        {
            prevVehicleButton.SetActive(true);
            iTween.MoveTo(prevVehicleButton, iTween.Hash("x", prevVehicleButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", prevVehicleButton, "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            prevVehicleButton.GetComponent<Button>().interactable = false;
            iTween.MoveTo(prevVehicleButton, iTween.Hash("x", prevVehicleButton.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", prevVehicleButton, "easetype", iTween.EaseType.easeInOutSine));
        }
    }

    /// <summary>
    /// When locked, shows the buy button with the price in child 1 and enables the purchase control
    /// in child 2 only if totalCoin covers cost: cost 500 with 499 coins leaves it disabled, with
    /// 500 enables it. Unlocked vehicles hide the buy button.
    /// </summary>
    public void UpdateBuyButton(bool locked, int cost, int totalCoin)
    {
        if (locked == true)
        {
            BuyButton(true);
            buyButton.transform.GetChild(1).gameObject.GetComponent<Text>().text = cost.ToString();

            if (totalCoin >= cost)
            {
                buyButton.transform.GetChild(2).gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                buyButton.transform.GetChild(2).gameObject.GetComponent<Button>().interactable = false;
            }
        }
        else
        { //Vehicle Unlocked
            BuyButton(false);
        }
    }
    /// <summary>
    /// Shows after in the Text on the coin display's first child.
    /// </summary>
    public void UpdateCoinText(int before, int after)
    {
        coinText.transform.GetChild(0).gameObject.GetComponent<Text>().text = after.ToString();
    }

    /// <summary>
    /// The buy button moves on the y axis, unlike the sideways-sliding arrows and play button.
    /// </summary>
    public void BuyButton(bool status)
    {
        if (status == true)
        {
            buyButton.SetActive(true);
            iTween.MoveTo(buyButton, iTween.Hash("y", buyButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.y, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", buyButton, "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            iTween.MoveTo(buyButton, iTween.Hash("y", buyButton.GetComponent<UIPositionsScript>().startPosition.transform.position.y, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", buyButton, "easetype", iTween.EaseType.easeInOutSine));
        }

    }

    /// <summary>
    /// Hides the vehicle-select elements and restores the start menu in the same call.
    /// </summary>
    public void BacktoMenu()
    {
        VehicleSelectPanelUI(false);
        OpenStartMenu(true);
    }

    #endregion

    /// <summary>
    /// The back button's running tweens are stopped first so a pending hide cannot deactivate it
    /// after this show. Closing slides both back and deactivates them when they arrive.
    /// </summary>
    public void OpenLevelSelectMenu(bool status)
    {
        if (status == true)
        {
            levelSelectMenu.SetActive(true);
            backButton.SetActive(true);
            levelSelectMenu.SetActive(true);
            iTween.Stop(backButton);
            iTween.MoveTo(backButton, iTween.Hash("x", backButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x, "time", .5f, "oncomplete", "ActivateButtonInteraction", "oncompletetarget", gameObject, "oncompleteparams", backButton, "easetype", iTween.EaseType.easeInOutSine));
            // The menu gets no arrival callback, since only buttons need their interaction
            // switched on.
            iTween.MoveTo(levelSelectMenu, iTween.Hash("y", levelSelectMenu.GetComponent<UIPositionsScript>().finalPosition.transform.position.y, "time", .5f, "easetype", iTween.EaseType.easeInOutSine));
        }
        else
        {
            iTween.MoveTo(backButton, iTween.Hash("x", backButton.GetComponent<UIPositionsScript>().startPosition.transform.position.x, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", backButton, "easetype", iTween.EaseType.easeInOutSine));
            iTween.MoveTo(levelSelectMenu, iTween.Hash("y", levelSelectMenu.GetComponent<UIPositionsScript>().startPosition.transform.position.y, "time", .5f, "oncomplete", "DisableUI", "oncompletetarget", gameObject, "oncompleteparams", levelSelectMenu, "easetype", iTween.EaseType.easeInOutSine));
        }
    }
    /// <summary>
    /// Start-menu elements toggle instantly; only playBackground fades, to alpha 1 or 0 over half a
    /// second.
    /// </summary>
    public void OpenStartMenu(bool status)
    {

        if (status == true)
        {
            playEk.gameObject.SetActive(true);
            soundButton.SetActive(true);
            sfxButton.SetActive(true);

            iTween.FadeTo(playBackground, 1, 0.5f);
        }
        else
        {
            soundButton.SetActive(false);
            sfxButton.SetActive(false);
            // Fading out leaves playBackground active; only its alpha changes.
            iTween.FadeTo(playBackground, 0, 0.5f);
            playEk.gameObject.SetActive(false);
        }
    }




}
