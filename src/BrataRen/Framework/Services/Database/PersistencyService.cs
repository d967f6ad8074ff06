using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace BrataRen.Framework.Services.Database {
    public class PersistencyService : AbstractService, IPersistencyService {

        #region Private fields
        private EventBroadcaster<object> _broadcaster = new EventBroadcaster<object>();
        /// <summary>
        /// Values are bucketed by their runtime type, so the same key can sit in more than one
        /// bucket; lookups return whichever bucket is enumerated first.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<object, object>> localCache;

        private readonly List<IDataStoreAdapter> adapters;
        /// <summary>
        /// Adapters that also implement IDataStoreAdapterFuture are only compared against on reads
        /// and never feed values back into the cache during a sync.
        /// </summary>
        private readonly List<IDataStoreAdapterFuture> futureAdapters;

        // store strings to prevent the situation where a single set of conflicting data spams the analytics hit limit
        private readonly List<object> dataInconsistencyLock;
        #endregion

        #region Constructors
        public PersistencyService(IDataStoreAdapter[] backEndDBs) : base(null) {
            localCache = new Dictionary<Type, Dictionary<object, object>>();
            dataInconsistencyLock = new List<object>();

            // The five primitive buckets always exist, so the typed setters can index localCache
            // without calling CheckType first.
            localCache[typeof(int)] = new Dictionary<object, object>();
            localCache[typeof(long)] = new Dictionary<object, object>();
            localCache[typeof(float)] = new Dictionary<object, object>();
            localCache[typeof(string)] = new Dictionary<object, object>();
            localCache[typeof(bool)] = new Dictionary<object, object>();

            adapters = new List<IDataStoreAdapter>();
            futureAdapters = new List<IDataStoreAdapterFuture>();

            foreach (IDataStoreAdapter adapter in backEndDBs) {
                this.adapters.Add(adapter);

                // A future adapter stays in both lists: it still receives every write, and it is
                // also checked on every typed read.
                if (adapter is IDataStoreAdapterFuture) {
                    futureAdapters.Add(adapter as IDataStoreAdapterFuture);
                }
            }
        }

        #endregion Constructors

        /// <summary>
        /// To bootstrap the interactions between databases
        /// </summary>
        public void Awake() {
            SyncDatabases();
        }

        /// <summary>
        /// Logs that the databases are ready
        /// </summary>
        public void Start() {
            logger.Info("Databases set up and ready!");
        }

        /// <summary>
        /// Resynchronizes the databases on destroy
        /// </summary>
        public void Destroy() {
            SyncDatabases();
        }

        public void AddDatabase(IDataStoreAdapter toAdd) {
            if (!adapters.Contains(toAdd)) {
                this.adapters.Add(toAdd);
                if (toAdd is IDataStoreAdapterFuture) {
                    futureAdapters.Add(toAdd as IDataStoreAdapterFuture);
                }

                // A newly added adapter is filled from the cache right away, and any keys it
                // already holds are then pulled back into the cache.
                SyncDatabases();
            }
        }

        public void RemoveDatabase(IDataStoreAdapter toRemove) {
            if (adapters.Contains(toRemove)) {
                this.adapters.Remove(toRemove);
                futureAdapters.Remove(toRemove as IDataStoreAdapterFuture);
                SyncDatabases();
            }
        }

        /// <summary>
        /// Method will be called on initialisation to set up backups between databases,
        /// as well as being used to force manual backups during gameplay
        /// </summary>
        public void SyncDatabases() {
            logger.Info("Syncing databases!");
            // Local values are pushed out first, so on a shared key the cache wins; the reverse
            // pull afterwards only brings in keys that are missing locally or typed differently.
            LocalToForeignSync(flush: true);
            ForeignToLocalSync();
        }

        private void LocalToForeignSync(bool flush = false) {
            if (localCache.Count > 0) {
                foreach (IDataStoreAdapter adapter in adapters) {
                    foreach (Type typeInCache in localCache.Keys) {
                        // The typed getters below run inside this loop, so each future adapter is
                        // compared with the cache for every key during a sync, and any mismatches
                        // can be reported from here.
                        foreach (object key in localCache[typeInCache].Keys) {
                            if (typeInCache == typeof(int)) {
                                adapter.SetInt(key, GetInt(key, 0));
                            }
                            else if (typeInCache == typeof(float)) {
                                adapter.SetFloat(key, GetFloat(key, 0f));
                            }
                            else if (typeInCache == typeof(long)) {
                                adapter.SetLong(key, GetLong(key, 0L));
                            }
                            else if (typeInCache == typeof(bool)) {
                                adapter.SetBool(key, GetBool(key, false));
                            }
                            else if (typeInCache == typeof(string)) {
                                adapter.SetString(key, GetString(key, string.Empty));
                            }
                            else {
                                // Values of any type added through the object indexer fall through
                                // to the untyped adapter setter.
                                adapter[key] = localCache[typeInCache][key];
                            }
                        }
                    }

                    if (flush) {
                        adapter.PersistData();
                    }
                }
            }
        }

        private void ForeignToLocalSync() {
            foreach (IDataStoreAdapter adapter in adapters) {
                // Future adapters are write-only targets during a sync, so their contents can
                // never overwrite the cache.
                if (adapter is IDataStoreAdapterFuture) {
                    continue;
                }

                foreach (object key in adapter.GetKeys()) {
                    if (adapter[key, null] != null) {
                        // This goes through the object indexer, which writes the value back to
                        // every adapter, including the one it was just read from, and fires the
                        // listeners.
                        this[key] = adapter[key, null];
                    }
                }
            }
        }

        private void CheckType(Type typeToCheck) {
            if (!localCache.ContainsKey(typeToCheck)) {
                localCache.Add(typeToCheck, new Dictionary<object, object>());
            }
        }

        /// <summary>
        /// Iterates through the localCache to find the type of the key being accessed
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Null if key doesn't exist, otherwise the type of the key.</returns>
        private Type GetTypeForKey(object key) {
            foreach (Type typeOfKey in localCache.Keys) {
                // The first matching bucket wins, and Dictionary enumeration order is not
                // guaranteed, so a key stored under two types resolves unpredictably.
                if (localCache[typeOfKey].ContainsKey(key)) {
                    return typeOfKey;
                }
            }

            // Not found in the cache
            return null;
        }

        public void SetFloat(object key, float valueToSet, bool flush = false) {
            localCache[typeof(float)][key] = valueToSet;

            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.SetFloat(key, valueToSet, flush);
            }
            this.FireListeners(key, valueToSet);
        }

        public void SetLong(object key, long valueToSet, bool flush = false) {
            localCache[typeof(long)][key] = valueToSet;

            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.SetLong(key, valueToSet, flush);
            }
            this.FireListeners(key, valueToSet);
        }

        public void SetInt(object key, int valueToSet, bool flush = false) {
            localCache[typeof(int)][key] = valueToSet;

            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.SetInt(key, valueToSet, flush);
            }
            this.FireListeners(key, valueToSet);
        }

        public void SetString(object key, string valueToSet, bool flush = false) {
            localCache[typeof(string)][key] = valueToSet;

            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.SetString(key, valueToSet, flush);
            }
            this.FireListeners(key, valueToSet);
        }

        public void SetBool(object key, bool valueToSet, bool flush = false) {
            localCache[typeof(bool)][key] = valueToSet;

            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.SetBool(key, valueToSet, flush);
            }
            this.FireListeners(key, valueToSet);
        }

        public void Remove(object key) {
            // The key is removed from every bucket it was stored under, one type at a time.
            Type typeToRemove = GetTypeForKey(key);

            while (typeToRemove != null) {
                localCache[typeToRemove].Remove(key);
                typeToRemove = GetTypeForKey(key);
            }
            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.Remove(key);
            }
        }

        public object[] GetKeys() {
            int totalKeys = 0;
            List<object> result = new List<object>();
            foreach (Type type in localCache.Keys) {
                totalKeys += localCache[type].Keys.Count;
                result.AddRange(localCache[type].Keys);
            }

            // totalKeys always equals result.Count, so the array is an exact copy of the list.
            object[] resultArray = new object[totalKeys];
            result.CopyTo(resultArray, 0);

            return resultArray;
        }

        public void PersistData() {
            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.PersistData();
            }
        }

        public void DeleteAll() {
            // Clear removes every bucket, including ones added by CheckType, so the five primitive
            // buckets must be recreated before the typed setters can be used again.
            localCache.Clear();
            localCache[typeof(int)] = new Dictionary<object, object>();
            localCache[typeof(long)] = new Dictionary<object, object>();
            localCache[typeof(float)] = new Dictionary<object, object>();
            localCache[typeof(string)] = new Dictionary<object, object>();
            localCache[typeof(bool)] = new Dictionary<object, object>();

            foreach (IDataStoreAdapter adapter in adapters) {
                adapter.DeleteAll();
            }
        }

        public object this[object key] {
            set {
                // A null value throws here before anything is stored, because GetType is called on
                // it.
                Type valueType = value.GetType();
                CheckType(valueType);
                localCache[valueType][key] = value;

                foreach (IDataStoreAdapter adapter in adapters) {
                    adapter[key] = value;
                }
                this.FireListeners(key, value);
            }
        }

        public object this[object key, object defaultValue] {
            get {
                Type keyType = GetTypeForKey(key);

                return (keyType != null) ? localCache[keyType][key] : defaultValue;
            }
        }

        public bool HasKey(object key) {
            Type keyType = GetTypeForKey(key);

            // no need to check each store, we enforce the same state on both
            return (keyType != null) ? localCache[keyType].ContainsKey(key) : false;
        }

        public float GetFloat(object key, float def) {
            float result = def;
            // HasKey matches the key in any bucket, so a key stored only as, say, an int makes
            // localCache[typeof(float)][key] throw KeyNotFoundException, which is logged before
            // def is returned.
            if (HasKey(key)) {
                try {
                    // The value is parsed from its string form, so a float stored as 1.5 goes
                    // through "1.5"; whether that round trip succeeds depends on the current
                    // culture's decimal separator.
                    result = float.Parse(localCache[typeof(float)][key].ToString());
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            } else {
                logger.Warning("Key not found in storage: " + key.ToString());
            }

            foreach (IDataStoreAdapterFuture futureAdapter in futureAdapters) {
                // Floats are compared with a tolerance so that values which differ only by
                // rounding are not reported as mismatches.
                if (!Mathf.Approximately(futureAdapter.GetFloat(key, def), result)) {
                    SendAdapterFailureEvent<float>(key, result, futureAdapter);
                }
            }

            return result;
        }

        public long GetLong(object key, long def) {
            long result = def;
            if (HasKey(key)) {
                try {
                    // Parsing from the string form also accepts values that arrived through the
                    // object indexer and were stored as strings.
                    result = long.Parse(localCache[typeof(long)][key].ToString());
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            } else {
                logger.Warning("Key not found in storage: " + key.ToString());
            }

            foreach (IDataStoreAdapterFuture futureAdapter in futureAdapters) {
                if (futureAdapter.GetLong(key, def) != result) {
                    SendAdapterFailureEvent<long>(key, result, futureAdapter);
                }
            }

            return result;
        }

        public int GetInt(object key, int def) {
            int result = def;
            if (HasKey(key)) {
                try {
                    result = int.Parse(localCache[typeof(int)][key].ToString());
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            } else {
                logger.Warning("Key not found in storage: " + key.ToString());
            }

            foreach (IDataStoreAdapterFuture futureAdapter in futureAdapters) {
                if (futureAdapter.GetInt(key, def) != result) {
                    SendAdapterFailureEvent<int>(key, result, futureAdapter);
                }
            }

            return result;
        }

        public string GetString(object key, string def) {
            string result = def;
            if (HasKey(key)) {
                try {
                    result = localCache[typeof(string)][key].ToString();
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            } else {
                logger.Warning("Key not found in storage: " + key.ToString());
            }

            foreach (IDataStoreAdapterFuture futureAdapter in futureAdapters) {
                // This is reference-free string equality, so an empty string and a null count as a
                // mismatch.
                if (futureAdapter.GetString(key, def) != result) {
                    SendAdapterFailureEvent<string>(key, result, futureAdapter);
                }
            }

            return result;
        }

        public bool GetBool(object key, bool def) {
            bool result = def;
            if (HasKey(key)) {
                try {
                    result = bool.Parse(localCache[typeof(bool)][key].ToString());
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            } else {
                logger.Warning("Key not found in storage: " + key.ToString());
            }

            foreach (IDataStoreAdapterFuture futureAdapter in futureAdapters) {
                if (futureAdapter.GetBool(key, def) != result) {
                    SendAdapterFailureEvent<bool>(key, result, futureAdapter);
                }
            }

            return result;
        }

        public EventBroadcaster<object> Broadcaster {
            get {
                return _broadcaster;
            }
        }

        private void SendAdapterFailureEvent<T>(object key, T value, IDataStoreAdapterFuture futureAdapter) {
            // Only the first mismatch for a key is reported, even if other adapters or later
            // values disagree too.
            if (dataInconsistencyLock.Contains(key)) {
                return;
            }

            dataInconsistencyLock.Add(key);
            Dictionary<string, string> payload = new Dictionary<string, string> { 
                { "adapter", futureAdapter.Name }, 
                { "storage_key", key.ToString() }, 
                { "actual_data", (value == null) ? "NULL" : value.ToString() },
                { "actual_data_type", typeof(T).ToString() }
            };
            // The adapter adds its own fields to the payload before it is sent.
            futureAdapter.FillPayloadForKey(key, payload);

            // The analytics service is resolved on every call, and only once a report is actually
            // sent.
            IAnalyticsService analyticsService =
                ServiceLocator.Instance.GetService<IAnalyticsService>();

            analyticsService.TrackEvent("data_adapter_inconsistency", payload);
        }

    }

    public interface IPersistencyService : IService, IListenable<object> {

        /// <summary>
        /// Method will be called on initialisation to set up backups between databases,
        /// as well as being used to force manual backups during gameplay
        /// </summary>
        void SyncDatabases();

        /// <summary>
        /// Adds a database into the persistency service
        /// </summary>
        /// <param name="toAdd">Database instance, adapted.</param>
        void AddDatabase(IDataStoreAdapter toAdd);

        void RemoveDatabase(IDataStoreAdapter toRemove);

        // Write functions

        void SetFloat(object key, float valueToSet, bool flush = false);
        void SetLong(object key, long valueToSet, bool flush = false);
        void SetInt(object key, int valueToSet, bool flush = false);
        void SetString(object key, string valueToSet, bool flush = false);
        void SetBool(object key, bool valueToSet, bool flush = false);

        object[] GetKeys();

        void PersistData();

        void DeleteAll();

        object this[object key] { set; }
        object this[object key, object defaultValue] { get; }

        bool HasKey(object key);

        /// <summary>
        /// Deleted keys should be removed broadly, but no backup created
        /// </summary>
        /// <param name="key"></param>
        void Remove(object key);

        /// <summary>
        /// Returns a float that has been stored by a key
        /// </summary>
        /// <param name="key">The key with which the float was stored</param>
        /// <param name="def">The default value to return if key isn't found</param>
        /// <returns>Value stored under the key, def if key is not found</returns>
        float GetFloat(object key, float def);

        /// <summary>
        /// Returns an long value that has been stored by a key
        /// </summary>
        /// <param name="key">The key with which the long was stored</param>
        /// <param name="def">The default value to return if key isn't found</param>
        /// <returns>Value stored under the key, def if key is not found</returns>
        long GetLong(object key, long def);

        /// <summary>
        /// Returns an int that has been stored by a key
        /// </summary>
        /// <param name="key">The key with which the int was stored</param>
        /// <param name="def">The default value to return if key isn't found</param>
        /// <returns>Value stored under the key, def if key is not found</returns>
        int GetInt(object key, int def);

        /// <summary>
        /// Returns a string that has been stored by a key
        /// </summary>
        /// <param name="key">The key with which the string was stored</param>
        /// <param name="def">The default value to return if key isn't found</param>
        /// <returns>Value stored under the key, def if key is not found</returns>
        string GetString(object key, string def);

        /// <summary>
        /// Returns a bool that has been stored by a key
        /// </summary>
        /// <param name="key">The key with which the bool was stored</param>
        /// <param name="def">The default value to return if key isn't found</param>
        /// <returns>Value stored under the key, def if key is not found</returns>
        bool GetBool(object key, bool def);

    }
}
