/*
 * Drives the garage scene, where the player picks a vehicle, buys it, previews and buys parts,
 * then chooses a level. Every vehicle is a child of the vehicles object: mainVehicle is the one on
 * show and vehicleIndex is its position. Saved choices, unlock flags and coins live in
 * gameController.gamePrefs. ApplyVehiclePart previews one part for the tab in
 * currentOpenedModificationPanel and saves it only if it is already unlocked; otherwise it leaves
 * the part's index and price for BuyCostumizeVehicle. The flags vehilceBuildStarted and
 * levelSelectStarted decide what the shared buy, next and back buttons do in vehicle select,
 * customizing and level select.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class GarageManager : MonoBehaviour {

    [SerializeField]
    public EventSystem eventSystem;
    [SerializeField]
    public UIManager uiManager;
    [SerializeField]
    public VehicleConfig vehicleConfig;
    [SerializeField]
    public GameObject[] vehiclePanels;
    [SerializeField]
    public GameObject[] panelActiveButtons;
    [SerializeField]
    public GameObject mainVehicle;
    public GameObject vehicles;
    public GameObject vehicleSingelton;
    /// <summary>
    /// Position of the shown vehicle among the children of vehicles. It also picks its entry in
    /// vehicleConfigs, vehicleUNLockedStatus and vehicleCosts, and its block of three slots in the
    /// body unlock list.
    /// </summary>
    private int vehicleIndex;
    /// <summary>
    /// Part index and price from the last call to ApplyVehiclePart. The index is set on every
    /// preview, but the cost only for a locked part. BuyCostumizeVehicle reads both back when the
    /// buy button is pressed.
    /// </summary>
    private int selectedPartIndex;
    private int selectedPartCost;
    public Transform posX;
    [SerializeField]
    public Transform vehicleTempPosition;
    [HideInInspector]
    public Transform centerOfMass;
    [SerializeField]
    public GameSettings gameController;
    //vehicle configs
    private bool vehilceBuildStarted;
    /// <summary>
    /// Set while the level-select menu is open, so BackToMainMenu goes back to the customize panel
    /// instead of the start menu. The flag above it, vehilceBuildStarted, marks customize mode and
    /// switches the buy button between vehicle purchase and part purchase.
    /// </summary>
    private bool levelSelectStarted;
    //end
    public PhysicsMaterial2D wheelMaterial;
    public Image[] vehicleColorBodiesImages;
    public GameObject platform;
    public WorldSpaceInputCheck playButtonScript;
    public GameObject loadingPanel;
    public SoundManager sm;
    public MusicManager mm;
    /// <summary>
    /// Static flags read once in Start, to open the garage straight into customizing or level
    /// select. The flag that is taken is cleared first, so a later load of the scene falls through
    /// to the play-button animation.
    /// </summary>
    public static bool goToGarage;
    public static bool goToLevelSelect;


    void Start() {
        uiManager.coinText.transform.GetChild(0).gameObject.GetComponent<Text>().text = gameController.gamePrefs.totalCoin.ToString();
        // Both tab fields start at 0, so the first OpenVehiclePanel call hides tab 0 as the
        // previous one.
        currentOpenedModificationPanel = prevOpenedModificationPanel;
        mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (goToGarage) {
            goToGarage = false;
            ShowVehicleModifMenu();
        } else if (goToLevelSelect) {
            goToLevelSelect = false;
            platform.SetActive(true);
            ShowVehicleModifMenu();
            vehilceBuildStarted = true;
            // ShowVehicleModifMenu has already entered customize mode through NextButton. With the
            // flag set, this second call takes the other branch and opens level select.
            NextButton();
            mainVehicle.SetActive(false);
            // Rebuilds every vehicle from its saved config and leaves mainVehicle pointing at the
            // saved current vehicle.
            SetVehicles(gameController.gamePrefs.numberOfVehicles);
        } else
            playButtonScript.StartAnimation();
    }

    /// <summary>
    /// Switches the customize tab. BuildPreBuildCar first puts the car back to its saved parts,
    /// which drops any unbought preview from the tab being left. It also resets
    /// currentOpenedModificationPanel, so the new index must be stored after it. The old tab and
    /// its marker button are hidden before the new ones are shown. Tab 0 (body) also refreshes its
    /// color thumbnails.
    /// </summary>
    public void OpenVehiclePanel(int index) {
        uiManager.BuyButton(false);
        BuildPreBuildCar(vehicleIndex);

        vehiclePanels[prevOpenedModificationPanel].SetActive(false);
        vehiclePanels[index].SetActive(true);

        panelActiveButtons[prevOpenedModificationPanel].SetActive(false);
        panelActiveButtons[index].SetActive(true);

        currentOpenedModificationPanel = index;
        prevOpenedModificationPanel = currentOpenedModificationPanel;
        if (index == 0) {
            LoadVehicleColorBodies();
        }
    }


    /// <summary>
    /// Rebuilds the first numberOfVehicles children from their saved configs. BuildPreBuildCar
    /// writes to mainVehicle and vehicleIndex, so both are pointed at child i before each call.
    /// Afterwards both go back to the saved current vehicle, which is moved to x = 0 at its own
    /// height. With numberOfVehicles 0 only this reset happens.
    /// </summary>
    public void SetVehicles(int numberOfVehicles) {
        for (int i = 0; i < numberOfVehicles; i++) {
            mainVehicle = vehicles.transform.GetChild(i).gameObject;
            vehicleIndex = i;
            BuildPreBuildCar(i);
        }
        mainVehicle = vehicles.transform.GetChild(gameController.gamePrefs.currentVehilceIndex).gameObject;
        mainVehicle.transform.position = new Vector2(0, mainVehicle.transform.position.y);
        vehicleIndex = gameController.gamePrefs.currentVehilceIndex;
    }

    /// <summary>
    /// Reapplies all seven saved part indexes of config index. ApplyVehiclePart picks the part type
    /// from currentOpenedModificationPanel, so the field is stepped from 0 to 6 before each call.
    /// Only the config lookup uses index; sprites go to mainVehicle, and stored choices go to
    /// vehicleIndex. The closing -1 matches no case in ApplyVehiclePart's switch.
    /// </summary>
    private void BuildPreBuildCar(int index) {
        currentOpenedModificationPanel = 0;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].bodyIndex);
        currentOpenedModificationPanel = 1;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].wheelIndex);
        currentOpenedModificationPanel = 2;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].exIndex);
        currentOpenedModificationPanel = 3;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].spoilerIndex);
        currentOpenedModificationPanel = 4;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].topIndex);
        currentOpenedModificationPanel = 5;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].honkIndex);
        currentOpenedModificationPanel = 6;
        ApplyVehiclePart(gameController.gamePrefs.vehicleConfigs[index].turboIndex);

        currentOpenedModificationPanel = -1;
    }

    /// <summary>
    /// Previews part index on mainVehicle for the current tab: the sprite is loaded from Resources
    /// and set on the matching child. Wheels are children 0 and 1; the other parts are children 3,
    /// 5, 6, 7 and 8. An unlocked part is saved straight into the vehicle's config and the buy
    /// button is hidden. A locked part is only shown, with its price kept in selectedPartCost and
    /// put on the buy button.
    /// </summary>
    public void ApplyVehiclePart(int index) {
        selectedPartIndex = index;
        string spriteIndex = string.Empty;
        switch (currentOpenedModificationPanel) {
            case 0:
                // Bodies belong to one vehicle each, so their path and unlock slot include
                // vehicleIndex, with three bodies per vehicle. For vehicle 2, body 1, the path is
                // 0/2/1 and the slot is 2*3+1 = 7. The body price is looked up by body index
                // alone.
                spriteIndex = currentOpenedModificationPanel + "/" + vehicleIndex + "/" + index;
                int arrayIndex = vehicleIndex * 3 + index;
                mainVehicle.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                if (gameController.gamePrefs.vehicleBodyPartsUNLockedStatus[arrayIndex]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].bodyIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleBodyPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }

                break;
            case 1:
                // Other parts are shared by all vehicles, so the path is tab/index, for example
                // 1/4 for wheel 4, and unlock flags are indexed by part alone.
                spriteIndex = currentOpenedModificationPanel + "/" + index;
                mainVehicle.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                mainVehicle.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                // Each wheel's CircleCollider2D is replaced rather than kept, because Unity sizes
                // a newly added one from the sprite now on that object. The wheel material is set
                // again on each new collider, and WheelColliderScript then recomputes its overlap
                // radius.
                Destroy(mainVehicle.transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>());
                Destroy(mainVehicle.transform.GetChild(1).gameObject.GetComponent<CircleCollider2D>());
                CircleCollider2D col = mainVehicle.transform.GetChild(0).gameObject.AddComponent<CircleCollider2D>();
                col.sharedMaterial = wheelMaterial;
                col = mainVehicle.transform.GetChild(1).gameObject.AddComponent<CircleCollider2D>();
                col.sharedMaterial = wheelMaterial;
                mainVehicle.transform.GetChild(0).gameObject.GetComponent<WheelColliderScript>().CalculateOverlapCircleRadius();
                mainVehicle.transform.GetChild(1).gameObject.GetComponent<WheelColliderScript>().CalculateOverlapCircleRadius();
                if (gameController.gamePrefs.vehicleWheelPartsUNLockedStatus[index]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].wheelIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleWheelPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }
                break;
            case 2:
                spriteIndex = currentOpenedModificationPanel + "/" + index;
                mainVehicle.transform.GetChild(3).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                if (gameController.gamePrefs.vehicleExPartsUNLockedStatus[index]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].exIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleExPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }
                break;
            case 3:
                spriteIndex = currentOpenedModificationPanel + "/" + index;
                mainVehicle.transform.GetChild(5).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                if (gameController.gamePrefs.vehicleSpoilerPartsUNLockedStatus[index]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].spoilerIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleSpoilerPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }
                break;
            case 4:
                spriteIndex = currentOpenedModificationPanel + "/" + index;
                mainVehicle.transform.GetChild(6).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                if (gameController.gamePrefs.vehicleTopPartsUNLockedStatus[index]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].topIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleTopPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }
                break;
            case 5:
                spriteIndex = currentOpenedModificationPanel + "/" + index;
                mainVehicle.transform.GetChild(7).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                if (gameController.gamePrefs.vehicleHonkPartsUNLockedStatus[index]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].honkIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleHonkPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }
                break;
            case 6:
                spriteIndex = currentOpenedModificationPanel + "/" + index;
                mainVehicle.transform.GetChild(8).gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteIndex);
                if (gameController.gamePrefs.vehicleTurboPartsUNLockedStatus[index]) {
                    gameController.gamePrefs.vehicleConfigs[vehicleIndex].turboIndex = index;
                    uiManager.BuyButton(false);
                } else {
                    selectedPartCost = vehicleTurboPartCost[index];
                    UpdateBuyCostumizeButton(selectedPartCost);
                    uiManager.BuyButton(true);
                }
                break;
        }
    }

    /// <summary>
    /// Returns to vehicle selection. Leaving build mode turns the buy button back into vehicle buy
    /// or customize. Next and Prev are enabled except at the first and last child. In this mode
    /// UpdateBuyCostumizeButton does not read its argument; it checks the vehicle's unlock flag
    /// instead.
    /// </summary>
    public void ShowVehicleSelectMenu() {
        vehilceBuildStarted = false;
        uiManager.VehicleSelectPanelUI(true);
        mainVehicle.SetActive(true);
        if (vehicleIndex == 0) {
            uiManager.NextVehicleButton(true);
            uiManager.PrevVehicleButton(false);
        } else if (vehicleIndex == vehicles.transform.childCount - 1) {
            uiManager.NextVehicleButton(false);
            uiManager.PrevVehicleButton(true);
        } else {
            uiManager.NextVehicleButton(true);
            uiManager.PrevVehicleButton(true);
        }
        UpdateBuyCostumizeButton(vehicleIndex);
        LoadVehicleColorBodies();
    }

    /// <summary>
    /// Fills the body tab's thumbnails for the shown vehicle. Image i gets sprite 0/vehicleIndex/i,
    /// and its button is the i-th child three levels under tab 0. If slot vehicleIndex*3+i is
    /// unlocked, the button is tinted white and its first child hidden; otherwise it is tinted grey
    /// and that child shown. For vehicle 1 and i = 2 this is path 0/1/2 and slot 5.
    /// </summary>
    private void LoadVehicleColorBodies() {
        string spriteIndex = "0/" + vehicleIndex + "/";
        int count = vehicleColorBodiesImages.Length;
        for (int i = 0; i < count; i++) {
            vehicleColorBodiesImages[i].sprite = Resources.Load<Sprite>(spriteIndex + i);
            if (gameController.gamePrefs.vehicleBodyPartsUNLockedStatus[vehicleIndex * 3 + i]) {
                vehiclePanels[0].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                vehiclePanels[0].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.SetActive(false);

            } else if (!gameController.gamePrefs.vehicleBodyPartsUNLockedStatus[vehicleIndex * 3 + i]) {
                vehiclePanels[0].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).gameObject.GetComponent<Image>().color = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
                vehiclePanels[0].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the current vehicle and shows the next child, which becomes mainVehicle and ends at
    /// (0, 2). There is no bounds check here; it relies on the Next button being turned off at the
    /// last child. Prev is re-enabled because a previous vehicle now exists.
    /// </summary>
    public void ShowNextVehicle() {
        vehicles.transform.GetChild(vehicleIndex).gameObject.SetActive(false);
        uiManager.PrevVehicleButton(true);
        ++vehicleIndex;
        if (vehicleIndex == vehicles.transform.childCount - 1)
            uiManager.NextVehicleButton(false);
        vehicles.transform.GetChild(vehicleIndex).position = vehicleTempPosition.position;
        mainVehicle = vehicles.transform.GetChild(vehicleIndex).gameObject;
        mainVehicle.transform.position = new Vector2(0, 2);
        vehicles.transform.GetChild(vehicleIndex).gameObject.SetActive(true);

        UpdateBuyCostumizeButton(vehicleIndex);
    }

    /// <summary>
    /// Mirror of ShowNextVehicle, going down one child. It relies on Prev being turned off at child
    /// 0, and re-enables Next.
    /// </summary>
    public void ShowPrevVehicle() {
        vehicles.transform.GetChild(vehicleIndex).gameObject.SetActive(false);
        uiManager.NextVehicleButton(true);
        --vehicleIndex;
        if (vehicleIndex == 0)
            uiManager.PrevVehicleButton(false);
        vehicles.transform.GetChild(vehicleIndex).position = vehicleTempPosition.position;
        mainVehicle = vehicles.transform.GetChild(vehicleIndex).gameObject;
        mainVehicle.transform.position = new Vector2(0, 2);
        vehicles.transform.GetChild(vehicleIndex).gameObject.SetActive(true);

        UpdateBuyCostumizeButton(vehicleIndex);
    }

    /// <summary>
    /// Sets the buy button for the current mode. In build mode it shows cost next to the coin
    /// total. Otherwise cost is ignored: a locked vehicle shows its price from vehicleCosts and
    /// disables the play button's child, while an unlocked one enables it and passes -1 with the
    /// buy flag off.
    /// </summary>
    public void UpdateBuyCostumizeButton(int cost) {
        if (vehilceBuildStarted) {
            uiManager.UpdateBuyButton(true, cost, gameController.gamePrefs.totalCoin);
        } else {
            if (!gameController.gamePrefs.vehicleUNLockedStatus[vehicleIndex]) {
                uiManager.UpdateBuyButton(true, vehicleCosts[vehicleIndex], gameController.gamePrefs.totalCoin);
                uiManager.playButton.transform.GetChild(0).gameObject.GetComponent<Button>().interactable = false;
            } else {
                uiManager.playButton.transform.GetChild(0).gameObject.GetComponent<Button>().interactable = true;
                uiManager.UpdateBuyButton(false, -1, gameController.gamePrefs.totalCoin);
            }
        }
    }

    /// <summary>
    /// Handles the shared buy button. In build mode it buys the previewed part if coins are at
    /// least selectedPartCost, so 100 coins buy a 100-coin part and leave 0. The part is unlocked
    /// for the open tab and saved to the vehicle's config; if coins are short, the coin text
    /// shakes. Outside build mode it buys a locked vehicle the same way. For an unlocked vehicle it
    /// saves it as current and opens customizing on tab 1.
    /// </summary>
    public void BuyCostumizeVehicle() {
        if (vehilceBuildStarted) {
            if (gameController.gamePrefs.totalCoin >= selectedPartCost) {
                int prevCoin = gameController.gamePrefs.totalCoin;
                gameController.gamePrefs.totalCoin -= selectedPartCost;
                int newCoin = gameController.gamePrefs.totalCoin;
                uiManager.UpdateCoinText(prevCoin, newCoin);
                switch (currentOpenedModificationPanel) {
                    case 0:
                        gameController.gamePrefs.vehicleBodyPartsUNLockedStatus[vehicleIndex * 3 + selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].bodyIndex = selectedPartIndex;
                        break;
                    case 1:
                        gameController.gamePrefs.vehicleWheelPartsUNLockedStatus[selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].wheelIndex = selectedPartIndex;
                        break;
                    case 2:
                        gameController.gamePrefs.vehicleExPartsUNLockedStatus[selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].exIndex = selectedPartIndex;
                        break;
                    case 3:
                        gameController.gamePrefs.vehicleSpoilerPartsUNLockedStatus[selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].spoilerIndex = selectedPartIndex;
                        break;
                    case 4:
                        gameController.gamePrefs.vehicleTopPartsUNLockedStatus[selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].topIndex = selectedPartIndex;
                        break;
                    case 5:
                        gameController.gamePrefs.vehicleHonkPartsUNLockedStatus[selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].honkIndex = selectedPartIndex;
                        break;
                    case 6:
                        gameController.gamePrefs.vehicleTurboPartsUNLockedStatus[selectedPartIndex] = true;
                        gameController.gamePrefs.vehicleConfigs[vehicleIndex].turboIndex = selectedPartIndex;
                        break;
                }
                // The thumbnail is found by selectedPartIndex under the open tab, on the same
                // child path LoadVehicleColorBodies uses. It takes the unlocked look without the
                // tab being reloaded.
                vehiclePanels[currentOpenedModificationPanel].transform.GetChild(0).GetChild(0).GetChild(0).
                    GetChild(selectedPartIndex).gameObject.GetComponent<Image>().color = Color.white;
                vehiclePanels[currentOpenedModificationPanel].transform.GetChild(0).GetChild(0).GetChild(0).
                     GetChild(selectedPartIndex).GetChild(0).gameObject.SetActive(false);

                uiManager.BuyButton(false);
            } else {
                iTween.ShakeRotation(uiManager.coinText, iTween.Hash(new object[] { "x", 0, "y", 0, "z", 10 }));
            }
        } else {
            if (!gameController.gamePrefs.vehicleUNLockedStatus[vehicleIndex]) {

                if (gameController.gamePrefs.totalCoin >= vehicleCosts[vehicleIndex]) {
                    int prevCoin = gameController.gamePrefs.totalCoin;
                    gameController.gamePrefs.totalCoin -= vehicleCosts[vehicleIndex];
                    int newCoin = gameController.gamePrefs.totalCoin;
                    uiManager.UpdateCoinText(prevCoin, newCoin);
                    gameController.gamePrefs.vehicleUNLockedStatus[vehicleIndex] = true;
                    // The vehicle now counts as unlocked, so this hides the buy price and enables
                    // play.
                    UpdateBuyCostumizeButton(vehicleIndex);
                } else {
                    iTween.ShakeRotation(uiManager.coinText, iTween.Hash(new object[] { "x", 0, "y", 0, "z", 10 }));
                }
            } else {
                gameController.gamePrefs.currentVehilceIndex = vehicleIndex;
                vehilceBuildStarted = true;
                OpenVehiclePanel(1);
                uiManager.VehicleSelectPanelUI(false);
                uiManager.OpenCostumizePanel(true);
            }
        }
    }

    /// <summary>
    /// Back button with two targets. From level select it reopens the customize panel and slides
    /// the play button to its final position over half a second. When the slide ends, iTween sends
    /// ActivateButtonInteraction to this GameObject with the play button as parameter. Otherwise it
    /// leaves the garage: every vehicle is rebuilt from its saved config, which drops unbought
    /// previews, and the start-menu animation restarts.
    /// </summary>
    public void BackToMainMenu() {
        if (levelSelectStarted) {
            levelSelectStarted = false;
            uiManager.OpenCostumizePanel(true);
            uiManager.OpenLevelSelectMenu(false);
            uiManager.playButton.SetActive(true);
            iTween.MoveTo(uiManager.playButton, iTween.Hash(new object[] { "x", uiManager.playButton.GetComponent<UIPositionsScript>().finalPosition.transform.position.x,
                                                                                     "time", .5f,"oncomplete","ActivateButtonInteraction","oncompletetarget",gameObject,"oncompleteparams",uiManager.playButton, "easetype", iTween.EaseType.linear }));
            mainVehicle.SetActive(true);
        } else {
            mainVehicle.SetActive(false);
            SetVehicles(gameController.gamePrefs.numberOfVehicles);
            platform.SetActive(false);
            uiManager.BacktoMenu();
            playButtonScript.StartAnimation();
        }

    }

    /// <summary>
    /// Back from customizing to vehicle selection; the rebuild first undoes unbought previews on
    /// the shown vehicle.
    /// </summary>
    public void BackToMainMenu2() {
        BuildPreBuildCar(vehicleIndex);
        uiManager.OpenCostumizePanel(false);
        ShowVehicleSelectMenu();

    }



    /// <summary>
    /// Starts the level named by the button the EventSystem has selected; Int32.Parse throws if
    /// that name is not a number. The current vehicle is rebuilt from its saved parts, moved under
    /// vehicleSingelton and renamed Vehicle. The loading panel is then told which scene to load and
    /// shown.
    /// </summary>
    public void SelectLevel() {

        GameSceneManager.gameCount = 0;
        BuildPreBuildCar(vehicleIndex);
        mainVehicle.transform.SetParent(vehicleSingelton.transform);
        mainVehicle.gameObject.name = "Vehicle";
        mainVehicle.SetActive(true);
        string level = eventSystem.currentSelectedGameObject.name;
        Debug.Log(level);
        GameSceneManager.currentLevel = Int32.Parse(level);
        GameSceneManager.maxLevel = 19;

        // Levels below 7 use GameScene, 7 to 11 use GameSceneCity, and 12 to 19 use GameSceneIce;
        // level 9, for example, goes to GameSceneCity. A level of 20 or more leaves sceneName as
        // set on the panel.
        if (GameSceneManager.currentLevel < 7)
            loadingPanel.GetComponent<LoadingAnimation>().sceneName = "GameScene";
        else if (GameSceneManager.currentLevel < 12)
            loadingPanel.GetComponent<LoadingAnimation>().sceneName = "GameSceneCity";
		else if (GameSceneManager.currentLevel < 16)
			loadingPanel.GetComponent<LoadingAnimation>().sceneName = "GameSceneIce";
		else if (GameSceneManager.currentLevel < 20)
			loadingPanel.GetComponent<LoadingAnimation>().sceneName = "GameSceneIce";
        // Set before the panel is activated, so LoadingAnimation sees it in Start.
        loadingPanel.GetComponent<LoadingAnimation>().goingToNextScene = true;
        loadingPanel.SetActive(true);

    }

    /// <summary>
    /// From vehicle selection it stores the shown vehicle as current, enters build mode and opens
    /// tab 0. In build mode it moves on to level select instead, sliding the coin text to its start
    /// position over half a second.
    /// </summary>
    public void NextButton() {
        if (!vehilceBuildStarted) {
            gameController.gamePrefs.currentVehilceIndex = vehicleIndex;
            vehilceBuildStarted = true;
            OpenVehiclePanel(0);
            uiManager.VehicleSelectPanelUI(false);
            uiManager.OpenCostumizePanel(true);
        } else {
            levelSelectStarted = true;

            iTween.MoveTo(uiManager.coinText, iTween.Hash(new object[] { "x", uiManager.coinText.GetComponent<UIPositionsScript>().startPosition.transform.position.x,
                                                                                        "time", .5f, "easetype", iTween.EaseType.linear }));

            uiManager.OpenCostumizePanel(false);
            uiManager.OpenLevelSelectMenu(true);
        }

    }

    public void PlayButtonClicked() {
        uiManager.OpenStartMenu(false);
        ShowVehicleSelectMenu();
        platform.SetActive(true);
    }

    /// <summary>
    /// Like PlayButtonClicked, but it goes on through NextButton straight into customizing, as
    /// Start does for goToGarage.
    /// </summary>
    public void ShowVehicleModifMenu() {
        uiManager.OpenStartMenu(false);
        platform.SetActive(true);
        ShowVehicleSelectMenu();
        NextButton();
    }

    public void ChangeMusic() {
        mm.MusicOnOffButton();

    }

    public void ChangeSfx() {
        sm.SoundOnOffButton();

    }

    #region Needed Values to Modification Garage

    /// <summary>
    /// The tab now shown and the tab shown before it. currentOpenedModificationPanel also picks the
    /// part type in ApplyVehiclePart and BuyCostumizeVehicle, and holds -1 after BuildPreBuildCar.
    /// </summary>
    private int currentOpenedModificationPanel;
    private int prevOpenedModificationPanel;

    public int[] vehiclePartCosts;
    public int[] vehicleCosts;
    /// <summary>
    /// Part prices are indexed by part index within each type; vehicleCosts is indexed by
    /// vehicleIndex.
    /// </summary>
    public int[] vehicleBodyPartCost;
    public int[] vehicleWheelPartCost;
    public int[] vehicleExPartCost;
    public int[] vehicleSpoilerPartCost;
    public int[] vehicleTopPartCost;
    public int[] vehicleHonkPartCost;
    public int[] vehicleTurboPartCost;

    #endregion
}
