/*
 * On Start, hides the mouse cursor and locks it to the centre of the game window.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class First : MonoBehaviour
{
    public virtual void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
