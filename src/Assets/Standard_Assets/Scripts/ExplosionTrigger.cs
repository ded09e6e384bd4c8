/*
 * Applies an explosion's effects to each collider that enters this trigger, choosing actions by
 * which named components the entering object carries. Every check is a separate if, so an object
 * with several matching components gets each matching call, and an object with none is ignored.
 * Components are fetched by name and their methods invoked by name through UnityRuntimeServices,
 * so the called methods are resolved only at runtime.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ExplosionTrigger : MonoBehaviour
{
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.GetComponent("PlayerHealth"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("PlayerHealth"), "Damage", new object[] { 100, true }, typeof(MonoBehaviour));
        // Any of the four enemy kinds triggers DieDelay on the same object's Enemy component, so
        // such objects need Enemy alongside their kind-specific script.
        if (other.transform.gameObject.GetComponent("EnemyEye") ||
            other.transform.gameObject.GetComponent("EnemySlime") ||
            other.transform.gameObject.GetComponent("EnemyFairy") ||
            other.transform.gameObject.GetComponent("EnemyCyborg"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "DieDelay", new object[] {}, typeof(MonoBehaviour));
        // A hit on a slime collider object is redirected through its slime reference to that
        // slime's Enemy component.
        if (other.transform.gameObject.GetComponent("EnemySlimeCollider"))
            UnityRuntimeServices.Invoke(((EnemySlimeCollider)other.transform.gameObject.GetComponent("EnemySlimeCollider")).slime.GetComponent("Enemy"), "DieDelay", new object[] {}, typeof(MonoBehaviour));
        if (other.transform.gameObject.GetComponent("Mine"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Mine"), "ExplodeDelay", new object[] {}, typeof(MonoBehaviour));
        if (other.transform.gameObject.GetComponent("Barrel"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Barrel"), "ExplodeDelay", new object[] {}, typeof(MonoBehaviour));
        if (other.transform.gameObject.GetComponent("Tent"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tent"), "ExplodeDelay", new object[] {}, typeof(MonoBehaviour));
        if (other.transform.gameObject.GetComponent("Balloon"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Balloon"), "ExplodeDelay", new object[] {}, typeof(MonoBehaviour));
        // VendingMachine, Tv and Lamp objects receive Break instead of a delayed call.
        if (other.transform.gameObject.GetComponent("VendingMachine"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("VendingMachine"), "Break", new object[] {}, typeof(MonoBehaviour));
        if (other.transform.gameObject.GetComponent("Tv"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tv"), "Break", new object[] {}, typeof(MonoBehaviour));
        if (other.transform.gameObject.GetComponent("Lamp"))
            UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Lamp"), "Break", new object[] {}, typeof(MonoBehaviour));
    }
}
