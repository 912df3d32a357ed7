/*
 * Asset holding a track item's material and its flag and grass transforms.
 */
using UnityEngine;

public class TrackItemSettings : ScriptableObject
{
	public Material material;
	public Transform[] flags;
	public Transform[] grass;
}
