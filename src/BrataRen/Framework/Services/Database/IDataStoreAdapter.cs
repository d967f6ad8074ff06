using System.Collections.Generic;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// One back end of the persistency service. A flush write is saved to the back end at once;
    /// other writes are saved on PersistData.
    /// </summary>
    public interface IDataStoreAdapter
    {
        void SetInt(object key, int value, bool flush = false);
        void SetFloat(object key, float value, bool flush = false);
        void SetLong(object key, long value, bool flush = false);
        void SetBool(object key, bool value, bool flush = false);
        void SetString(object key, string value, bool flush = false);

        object this[object key] { set; }
        /// <summary>
        /// The stored value with its own type, or defaultValue when the key is not stored.
        /// </summary>
        object this[object key, object defaultValue] { get; }

        IEnumerable<object> GetKeys();

        void PersistData();
        void Remove(object key);
        void DeleteAll();
    }
}
