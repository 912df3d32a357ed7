/*
 * Supplies the identifier and default name that Profile polls for. The base version is always
 * ready, throws NotSupportedException for the identifier and uses the device model as the name.
 * Genereate returns a new GUID string.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ProfileUniqueIdentifier : MonoBehaviour
    {
        public virtual bool CanGetIdientifier()
        {
            return true;
        }

        public virtual string GetIdentifier()
        {
            throw new NotSupportedException();
        }

        public virtual string GetDefaultName()
        {
            return SystemInfo.deviceModel;
        }

        public static string Genereate()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
