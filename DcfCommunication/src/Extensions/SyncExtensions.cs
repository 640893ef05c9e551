/*
 * Runs a function while holding a semaphore, releases it even when the function throws, and
 * returns the function's result.
 */
using System;
using System.Threading;

namespace DcfCommunication.Extensions
{
    public static class SyncExtensions
    {
        public static T Sync<T>(this SemaphoreSlim semaphoreSlim, Func<T> func)
        {
            try
            {
                // Blocks synchronously. With a count of one, this serializes callers.
                semaphoreSlim.Wait();
                return func.Invoke();
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }
    }
}
