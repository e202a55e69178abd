/*
 * Writes trace output to a file, putting the current local time on its own line before each
 * WriteLine message.
 */
using System;
using System.Diagnostics;

namespace TorviRel.LibCommon
{
    public class AddinTraceListener : TextWriterTraceListener
    {
        public AddinTraceListener(string fileName) : base(fileName){}

        public override void WriteLine(string message)
        {
            base.WriteLine(DateTime.Now.ToString());
            base.WriteLine(message);
        }
    }
}
