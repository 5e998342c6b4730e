// Stand-in for Tizen's Log (Tizen.NET), which no registry serves: it writes the level, tag and
// message to standard error.
using System;

namespace Tizen
{
    public static class Log
    {
        public static void Debug(string tag, string message)
        {
            Console.Error.WriteLine("D/" + tag + ": " + message);
        }

        public static void Info(string tag, string message)
        {
            Console.Error.WriteLine("I/" + tag + ": " + message);
        }
    }
}
