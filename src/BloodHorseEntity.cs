/*
 * Data row pairing a horse bloodline id with its name.
 */
using UnityEngine;

public class BloodHorseEntity : DataRow
{
	public int id;
	public string name;
}
