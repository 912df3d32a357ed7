/*
 * Asset holding a nitro boost's particle prefab, sound and vibration pattern.
 */
using UnityEngine;

public class NitroEffectData : ScriptableObject
{
    public GameObject effectPrefab;
    public AudioClip sound;
    public float[] vibratePattern;
}
