/*
 * Base for profile-backed components that load and reload from server data and report pending
 * changes for syncing. Subclasses call SyncComponentChanged to raise a static event that every
 * listening sync manager receives.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Server;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public abstract class SyncComponent : MonoBehaviour
    {
        private static Action<SyncComponent> _syncComponentChanged;
        
        [NonSerialized]
        public bool loaded;
        
        public static event Action<SyncComponent> syncComponentChanged
        {
            add { _syncComponentChanged += value; }
            remove { _syncComponentChanged -= value; }
        }

        /// <summary>
        /// Managers with autoSync push changes right away only for components that return true
        /// here.
        /// </summary>
        public virtual bool isImportantToSync { get { return false; } }
        
        public abstract void Load(ServerProfileData data);
        public abstract void Reload(ServerProfileData data);
        
        public virtual bool HasChanges()
        {
            return false;
        }
        
        public virtual void SaveChanges(IDictionary<string, object> jsonObject)
        {
            
        }
        
        protected void SyncComponentChanged ()
        {
            _syncComponentChanged.SafeInvoke(this);
        }
    }
}
