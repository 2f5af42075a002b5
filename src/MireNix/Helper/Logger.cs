/*
 * Holds a static Error hook that callers pass a source name and exception to.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;

namespace MireNix.Helper
{
    public class Logger
    {
        public static void Error(string formName, Exception ex)
        {
        }
    }
}
