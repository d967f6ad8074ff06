using System.Collections.Generic;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// An adapter on trial: it receives every write, and its typed reads are compared with the
    /// cache, mismatches being reported under its Name.
    /// </summary>
    public interface IDataStoreAdapterFuture : IDataStoreAdapter
    {
        string Name { get; }

        float GetFloat(object key, float def);
        long GetLong(object key, long def);
        int GetInt(object key, int def);
        string GetString(object key, string def);
        bool GetBool(object key, bool def);

        /// <summary>
        /// Adds the adapter's own fields about key to a mismatch report.
        /// </summary>
        void FillPayloadForKey(object key, Dictionary<string, string> payload);
    }
}
