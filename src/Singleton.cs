/*
 * Gives a MonoBehaviour type T a static Instance, found in the scene by FindObjectOfType and
 * cached until it reads as null.
 */
using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// </summary>
public partial class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T instance;
	
	public static T Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType<T> ();
				
			}
			
			return instance;
		}
	}
}
