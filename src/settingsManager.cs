/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class settingsManager : MonoBehaviour
{
    public virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public virtual void Main()
    {
    }
}
