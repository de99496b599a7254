/*
 * Awake claims the shared instance: a non-persistent script always overwrites it; a persistent one
 * claims it only if none is alive, else destroys its object.
 */
using System;
using UnityEngine;

public partial class Singleton<T>
    : MonoBehaviour where T : Singleton<T> {
    public bool isPersistant;

    public virtual void Awake() {

        if (isPersistant) {
            if (!instance)
                instance = this as T;
            else
                UnityEngine.Object.DestroyObject(gameObject);
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        } else
            instance = this as T;
    }
}
