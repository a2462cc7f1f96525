/*
 * Names the kinds of damage, with None as the first and default value.
 */
using UnityEngine;

public enum DamageType { None, Bullet, Knock, Knife, Shovel }
