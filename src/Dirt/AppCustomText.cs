/*
 * Asset holding a required array of strings named appInit.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class AppCustomText : ScriptableObject
    {
        [NotNullField] public string[] appInit;
    }
}
