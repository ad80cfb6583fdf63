using System;
using System.IO;
using System.Threading;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Marks a running AutoUpdate by locking a file named after the given name in the temp folder,
    /// and holds the lock for the life of the process. The lock is the operating system's own, so
    /// it is seen by every process and released when the holder ends. Throws when another process
    /// holds it longer than the given wait.
    /// </summary>
    public class SingleInstance
    {
        private static FileStream _lockFile;

        public SingleInstance(int timeoutMilliseconds, string name)
        {
            string fileName = name.Replace('\\', '_').Replace('/', '_');
            FileStream lockFile = new FileStream(Path.Combine(Path.GetTempPath(), fileName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            DateTime giveUpAt = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (true)
            {
                try
                {
                    lockFile.Lock(0, 1);
                    break;
                }
                catch (IOException)
                {
                    if (DateTime.Now >= giveUpAt)
                    {
                        lockFile.Dispose();
                        throw;
                    }
                    Thread.Sleep(10);
                }
            }
            _lockFile = lockFile;
        }
    }
}
