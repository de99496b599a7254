/*
 * Serializable structs holding saved progress: the coin total, the current vehicle, per-level
 * flags and counts, unlock flags for each vehicle and each part type, and a VehicleConfig per
 * vehicle. Because these are structs, a default GamePrefs has null arrays until they are assigned.
 */
using UnityEngine;
[System.Serializable]
public struct GamePrefs
{
    public int totalCoin;
    public int currentVehilceIndex; 
    public int numberOfVehicles;
    public bool[] levelUnlocked;
    public int[] levelStarts;
    public bool[] vehicleUNLockedStatus;
    public bool[] vehicleBodyPartsUNLockedStatus;
    public bool[] vehicleWheelPartsUNLockedStatus;
    public bool[] vehicleExPartsUNLockedStatus;
    public bool[] vehicleSpoilerPartsUNLockedStatus;
    public bool[] vehicleHonkPartsUNLockedStatus;
    public bool[] vehicleTopPartsUNLockedStatus;
    public bool[] vehicleTurboPartsUNLockedStatus;
    public VehicleConfig[] vehicleConfigs;
}
[System.Serializable]
public struct VehicleConfig
{
    /// <summary>
    /// Each field is a chosen part index for one vehicle.
    /// </summary>
    public int wheelIndex;
    public int stickerIndex;
    public int bodyIndex;
    public int exIndex;
    public int spoilerIndex;
    public int honkIndex;
    public int topIndex;
    public int turboIndex;
}
