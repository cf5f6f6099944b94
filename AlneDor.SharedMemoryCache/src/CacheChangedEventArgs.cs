/*
 * Carries the memory-mapped file and key of a changed cache entry to event handlers; only this
 * assembly can construct it.
 */
using System;
using System.IO.MemoryMappedFiles;

namespace AlneDor.SharedMemoryCache
{
    public class CacheChangedEventArgs : EventArgs
    {
        public MemoryMappedFile Map { get; set; }
        public String Key { get; set; }
        internal CacheChangedEventArgs(MemoryMappedFile map,String key)
        {
            this.Map = map;
            this.Key = key;
        }
    }
}
