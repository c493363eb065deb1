/*
 * Holds two trigger contracts: public ITrigger with one activation call, and internal ITriggerType
 * listing collider, disable and damage callbacks.
 */
using UnityEngine;

public interface ITrigger {	
	void DoActivateTrigger();
}

interface ITriggerType {
	void Start();
	void OnTriggerEnter(Collider other);	
	void OnTriggerExit(Collider other);	
	void DoActivateTrigger();
	void OnDisable();
	void ApplyExplosionDamage(float damage);
	void ApplyFallingDamage(float damage);
	void ApplyMeleeDamage(float damage);
}
