/*
 * When an object carrying EnemySlimeCollider enters this trigger, calls Fuse by name on this
 * slime's EnemySlime component, passing that object's slime GameObject.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemySlimeTrigger : MonoBehaviour
{
    public GameObject slime;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.GetComponent("EnemySlimeCollider")) UnityRuntimeServices.Invoke(slime.GetComponent("EnemySlime"), "Fuse", new object[] { ((EnemySlimeCollider)other.transform.gameObject.GetComponent("EnemySlimeCollider")).slime }, typeof(MonoBehaviour));
    }
}
