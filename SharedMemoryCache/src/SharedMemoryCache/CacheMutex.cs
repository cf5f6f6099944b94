using System.Threading;
using System;

namespace SharedMemoryCache
{
    /// <summary>
    /// Mutex helper for the shared memory cache
    /// </summary>
    [Serializable]
    public class CacheMutex : WaitHandle
    {
        /// <summary>
        /// Mutex Instance ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public CacheMutex() : base() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public CacheMutex(bool initiallyOwned, string name) : base()
        {
        }
    }
}
