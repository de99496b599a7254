/*
 * Game-controller singleton reachable through Instance, whose Start and Update do nothing.
 */
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton>
{
	void Start () 
	{
    }
	void Update () 
	{
    }
}
