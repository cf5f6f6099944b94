/*
 * Derives a serializable WaitHandle type that adds a settable Id string, which stays null until
 * assigned.
 */
using System;
using System.Threading;

namespace AlneDor.SharedMemoryCache
{
    [Serializable]
    public class CacheMutex : WaitHandle
    {
		private String _Id=null;

        public CacheMutex()
        {
        }

        public CacheMutex(bool initiallyOwned, String name)
        {
        }

        public String Id { get { return _Id; } set { _Id = value; } }
    }
}
