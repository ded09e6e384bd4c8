/*
 * Points a collider's object back to its slime GameObject for trigger scripts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemySlimeCollider : MonoBehaviour
{
    public GameObject slime;
}
