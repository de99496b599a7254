/*
 * Derives from Singleton with itself as the type argument and adds no members.
 */
using UnityEngine;

public class VehicleSingleton : Singleton<VehicleSingleton>
{
}
