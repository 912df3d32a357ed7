/*
 * Caches server items by id and fetches missing ones in batches. GetData returns a hit at once; on
 * a miss it queues the id, starts a single loading coroutine and returns default until the data
 * arrives. The coroutine waits one frame so that requests made in the same frame share a command,
 * then waits for login, sends every queued id through loadDataCommand, stores the decoded results
 * and raises the static dataChanged event. A failed command is retried after a second. Logging in
 * clears everything when clearCacheOnLogin is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ServerItemCache<T, TInstance> : MonoBehaviour
        where TInstance : IJsonDecoding, T
        where T : IServerItem
    {
        #region Fields

        /// <summary>
        /// This event is static, so every cache component with the same generic arguments shares
        /// it. It carries no id, so listeners must query again.
        /// </summary>
        public static event Action dataChanged;

        [NotNullField] public GameServerCommandInfo loadDataCommand;

        /// <summary>
        /// Keeps a second coroutine from starting; it is cleared when the loop ends or by ClearAll.
        /// </summary>
        bool _dataLoading;
        [NotNullField] [NotEmptyFiled] public string inputFieldName = "ids";
        [NotNullField] [NotEmptyFiled] public string outputFieldName = "items";

        public bool clearCacheOnLogin = true;

        Dictionary<string, T> _cache = new Dictionary<string, T>();
        /// <summary>
        /// Holds the ids waiting to be sent. As a set, it queues an id only once, even when that id
        /// is requested many times.
        /// </summary>
        HashSet<string> _requestIds = new HashSet<string>();

        #endregion

        void OnEnable()
        {
            ServerProfile.loggedIn += OnLoggedIn;
        }

        void OnDisable()
        {
            ServerProfile.loggedIn -= OnLoggedIn;
        }

        void OnLoggedIn()
        {
            if (clearCacheOnLogin)
                ClearAll();
        }

        /// <summary>
        /// A hook checked before the cache: returning true returns its value directly. The base
        /// version returns false, so the cache is used.
        /// </summary>
        protected virtual bool CheckData(string id, out T data)
        {
            data = default(T);
            return false;
        }

        public T GetData(string id, bool load = true)
        {
            if (string.IsNullOrEmpty(id))
            {
                Debug.LogWarning("Cant use empty id");
                return default(T);
            }
            T instance;
            if (CheckData(id, out instance))
                return instance;
            // A cached default entry also counts as a hit, so an id the server did not return is
            // not requested again until it is cleared.
            if (_cache.TryGetValue(id, out instance))
                return instance;
            if (load)
            {
                _requestIds.Add(id);
                if (!_dataLoading)
                    StartCoroutine(C_LoadData());
            }
            return default(T);
        }

        IEnumerator C_LoadData()
        {
            _dataLoading = true;
            // Waiting one frame lets every GetData call from this frame join the same batch.
            yield return 0;
            while (true)
            {
                ServerProfile profile = AppModules.GetInstance<ServerProfile>();
                bool isRequired = true;
                while (!profile.isLoggedIn)
                    yield return 0;
                isRequired = _requestIds.Any();
                if (isRequired)
                {
                    // This is a snapshot: ids queued while the command runs stay in the set and
                    // are sent on the next pass.
                    string[] ids = _requestIds.ToArray();
                    ServerCommand cmd = GameServer.instance.CreateCommand(loadDataCommand);
                    cmd.data.Set(inputFieldName, ids);
                    yield return cmd.start();
                    if (cmd.GetResultFlag())
                    {
                        ids.ForEach(id => _requestIds.Remove(id));
                        // Each requested id first gets a default entry, and ids found in the
                        // result then overwrite it. For example, asking for a and b when only a
                        // comes back leaves b cached as default.
                        ids.ForEach(id => _cache.AddOrSet(id, default(TInstance)));
                        cmd.result
                           .GetChildren<IDictionary<string, object>>(outputFieldName)
                           .Select(jo => CreateInstance(jo))
                           .ForEach(data => _cache.AddOrSet(data.id, data));
                        OnDataChanged();
                        yield return 0;
                    }
                    else
                    {
                        // On failure the ids stay queued, and the whole batch is retried after one
                        // second.
                        yield return new WaitForSeconds(1);
                    }
                }
                // The loop ends only when a pass finds the queue empty.
                if (!isRequired)
                    break;
            }
            _dataLoading = false;
        }

        protected virtual TInstance CreateInstance(IDictionary<string, object> data)
        {
            return JsonCodingUtils.CreateDecoding<TInstance>(data);
        }

        public void ClearAll()
        {
            // Stopping the coroutine during a command drops that command's result; resetting the
            // flag lets the next GetData start a fresh load.
            StopAllCoroutines();
            _dataLoading = false;
            _requestIds.Clear();
            _cache.Clear();
            OnDataChanged();
        }

        public void ClearCacheForId(string id)
        {
            // Only the cached entry is removed, so a later GetData with load set requests it
            // again.
            _cache.Remove(id);
            OnDataChanged();
        }

        void OnDataChanged()
        {
            CommonUtils.SafeInvoke(dataChanged);
        }
    }
}
