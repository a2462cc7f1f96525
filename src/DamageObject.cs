/*
 * Plain data for one hit: the amount, impact velocity, contact point and surface normal, damage
 * kind, and the projectile's transform, all filled once by the constructor.
 */
using UnityEngine;

public class DamageObject {
	
	public int damage;
	public Vector3 velocity = Vector3.zero;
	public Vector3 position = Vector3.zero;
	public Vector3 normal = Vector3.zero;
	public DamageType damageType;
	public Transform damagingProjectile;
	
	public DamageObject(int damage, Vector3 velocity, Vector3 pos, Vector3 normal, DamageType type, Transform damagingProjectile){
		this.damage = damage;
		this.damageType = type;
		this.velocity = velocity;
		this.position = pos;
		this.normal = normal;
		this.damagingProjectile = damagingProjectile;
	}
	
}
