/*
 * Appends lines to a debug log whose path callers must set in Filename before the first Write. A
 * static lock lets only one write run at a time in this process. Each attempt opens the file,
 * appends and closes it, with up to five attempts and half-second pauses between them.
 */
using System;
using System.IO;
using System.Threading;

namespace Diag
{
    public static class LogFileDebug
    {
        public static string Filename;
        static readonly object _lock = new object();


        public static void Write(string str)
        {
            lock (_lock)
            {
                // If all five attempts fail, the message is dropped and no error reaches the
                // caller.
                for (int tries = 0; tries < 5; tries++)
                {
                    try
                    {
                        using (TextWriter tw = TextWriter.Synchronized(File.AppendText(Filename)))
                        {
                            tw.WriteLine(str);
                            tw.Flush();
                            tw.Close();
                        }

                        return;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(500);
                    }
                }
            }
        }
    }
}
