/*
 * Runs a full garbage collection on a background task, and a shared lock makes concurrent calls
 * collect one at a time.
 */
using System;
using System.Threading.Tasks;

namespace BelreNo
{
    public static class GCHelper
    {
        private static Object lockableOBject = new Object();

        public static Task Collect()
        {
            return Task.Factory.StartNew(() =>
            {
                lock (lockableOBject)
                {
                    System.GC.Collect();
                }
            });
        }
    }
}
