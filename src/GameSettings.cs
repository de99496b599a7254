/*
 * Keeps the player's progress in GamePrefs.dat under Application.persistentDataPath. Awake reads
 * it with BinaryFormatter or builds default progress when the file is missing or cannot be read,
 * and both paths pass the vehicle count to garageManager.SetVehicles. OnDestroy and SaveAndLoad
 * write gamePrefs back, and SaveAndLoad then rereads it.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GameSettings : MonoBehaviour {

	public GarageManager garageManager;
	public VehicleConfig vehicleConfig;
	public GamePrefs gamePrefs;
	public static int totalNumberOfCoins;
	public static Vector2 lastCheckPoint;
	public UIManager uiManager;
	public static int currentLevel , maxPossibleLevel;

	public void Awake()
	{
		Time.timeScale = 1;

		string filePath = Application.persistentDataPath + "/GamePrefs.dat";
		bool loaded = false;

		if(File.Exists(filePath))
		{
			// Any exception while opening or deserializing is swallowed and leaves loaded false,
			// so the defaults below replace the progress in memory; the next save then overwrites
			// the file.
			try
			{
                
				using (Stream stream = File.Open(filePath, FileMode.Open))
				{
					var binFormatter = new BinaryFormatter();
					gamePrefs = (GamePrefs) binFormatter.Deserialize(stream);
					loaded = true;
					garageManager.SetVehicles(gamePrefs.numberOfVehicles);
				}
			}
			catch
			{
			}
		}                
		if(!loaded)
		{			            
			gamePrefs = new GamePrefs();
			gamePrefs.numberOfVehicles = 0;
			gamePrefs.levelStarts = new int[25];
            
			gamePrefs.levelUnlocked = new bool[25];
			gamePrefs.levelUnlocked[1] = true;

			gamePrefs.vehicleConfigs = new VehicleConfig[10];
			gamePrefs.numberOfVehicles = gamePrefs.vehicleConfigs.Length;                        
			gamePrefs.vehicleUNLockedStatus = new bool[10];//wwhole body unlocked status
			gamePrefs.vehicleUNLockedStatus[0] = (true);

			 //Vehicle body parts unlocked status
			gamePrefs.vehicleBodyPartsUNLockedStatus = new bool[30];
			// Unlocks every third body part, from 0 through 27, one in each block of three across
			// the 30 entries.
			gamePrefs.vehicleBodyPartsUNLockedStatus[0] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[3] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[6] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[9] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[12] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[15] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[18] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[21] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[24] = (true);
			gamePrefs.vehicleBodyPartsUNLockedStatus[27] = (true);
					

			gamePrefs.vehicleWheelPartsUNLockedStatus = new bool[10];
			gamePrefs.vehicleWheelPartsUNLockedStatus[0] = (true);

            gamePrefs.vehicleExPartsUNLockedStatus = new bool[10];
            gamePrefs.vehicleExPartsUNLockedStatus[0] = (true);

            gamePrefs.vehicleSpoilerPartsUNLockedStatus = new bool[10];
            gamePrefs.vehicleSpoilerPartsUNLockedStatus[0] = (true);

            gamePrefs.vehicleHonkPartsUNLockedStatus = new bool[10];
            gamePrefs.vehicleHonkPartsUNLockedStatus[0] = (true);

            gamePrefs.vehicleTopPartsUNLockedStatus = new bool[10];
            gamePrefs.vehicleTopPartsUNLockedStatus[0] = (true);

            gamePrefs.vehicleTurboPartsUNLockedStatus = new bool[10];
            gamePrefs.vehicleTurboPartsUNLockedStatus[0] = (true);

            garageManager.SetVehicles(gamePrefs.numberOfVehicles);
			gamePrefs.totalCoin = 0;
        }
	}

	private void OnDestroy()
	{
		// FileMode.Create replaces any existing file, so each save writes the whole gamePrefs
		// afresh.
		FileStream saveFile = new FileStream(Application.persistentDataPath + "/GamePrefs.dat", FileMode.Create);
		BinaryFormatter bFormatter = new BinaryFormatter();
		bFormatter.Serialize(saveFile, gamePrefs);
		saveFile.Close();
	}

	public void SaveAndLoad()
	{
		FileStream saveFile = new FileStream(Application.persistentDataPath + "/GamePrefs.dat", FileMode.Create);
		BinaryFormatter bFormatter = new BinaryFormatter();
		bFormatter.Serialize(saveFile, gamePrefs);
		saveFile.Close();

		// Rereading through Awake replaces gamePrefs with the copy just written, calls SetVehicles
		// again and sets timeScale back to 1.
		Awake();
	}
}
