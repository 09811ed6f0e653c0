/*
 * Writes each line to the trace listeners, prefixed with a millisecond timestamp and the managed
 * thread id.
 */
using System;

namespace AdbHelpBootLoad
{
    class Tools
    {
        public static void Log(string line)
        {
            var t = System.Threading.Thread.CurrentThread;
            System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + ": " + t.ManagedThreadId + " " + line);
        }
    }
}
