/*
 * Serializable fields with defaults for a damage buff's lifetime, damage reduction and reflection
 * values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DamageBuffParameter{
	//反伤次数，-1代表永久
	public FormulaFloat lifetime = 10;
	public FormulaFloat reflectCount = -1;
	//减伤百分比
	public FormulaFloat reducePerc = 0.0f;
	public FormulaFloat reflectPerc = 0.1f;
	public float reflectRadius = 3;
}
