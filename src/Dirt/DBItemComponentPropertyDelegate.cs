/*
 * Resolves a property target by finding the prefab stored as a resource of a database item under a
 * key, then the component of a configured type inside it. The member name and type come from
 * serialized member data, and the prefab lookup is cached per delegate instance.
 */
using UnityEngine; 
using System; 
using Vellatix;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Admin;
using Vellatix.GameRules;
using UnityEngine.Events;

namespace Vellatix.Dirt
{
    [Serializable]
    public class DBItemComponentPropertyDelegate : PropertyDelegateBase
    {
        [SerializeField]
        private DBItem _dbItem;
        
        [SerializeField]
        private TypeMemberData _memberData;
        
        Dictionary<int, GameObject> _prefabsCache = new Dictionary<int, GameObject>();

        [SerializeField]
        string _prefabKey = "Prefab";

        public override bool canCheckTargetInEditor
        {
            get { return false; }
        }

        #region PerpertyDelegate
        public override object GetTarget()
        {
            int key = _dbItem.GetHashCode() ^ _prefabKey.GetHashCode();
            GameObject prefab;

            // Misses are cached too, so an item with no matching resource stores null and is not
            // searched again.
            if (!_prefabsCache.TryGetValue(key, out prefab))
            {
                var data = DBResource.resources.FirstOrDefault(r => r.item == _dbItem && r.key == _prefabKey);
                prefab = data == null ? null : data.gameObject;

                _prefabsCache.Add(key, prefab);
            }

            // The component may sit on the prefab root or on any child.
            return prefab == null ? null : prefab.GetComponentInChildren(GetTargetType());
        }


        public override string GetMemberName()
        {
            return _memberData.memberName;
        }


        public override Type GetTargetType()
        {
            return ReflectionUtils.DeserializeType(_memberData.typeName);
        }

        #endregion
    }
}
