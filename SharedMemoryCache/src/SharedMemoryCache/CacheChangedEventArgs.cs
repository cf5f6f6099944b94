using System.IO.MemoryMappedFiles;
using System;

namespace SharedMemoryCache
{
    /// <summary>
    /// An object of this type is passed to event handlers that are attached to <see cref="SharedCache.CacheChanged"/>
    /// </summary>
    public class CacheChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The MemoryMappedFile where the actual change happened
        /// </summary>
        public MemoryMappedFile Map { get; set; }

        /// <summary>
        /// The key that has been changed
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Internal, so only this assembly creates these. The map and key are stored as given, with
        /// no null or empty check.
        /// </summary>
        internal CacheChangedEventArgs(MemoryMappedFile map, string key)
        {
            Map = map;
            Key = key;
        }
    }
}
