/*
 * Prints console diagnostics prefixed with the caller's file, method and line; the shortcut
 * methods pass a fixed DebugType to Write.
 */
using System;
using System.Diagnostics;

namespace Locker.Tools.Tools
{
    public enum DebugType { Trace, Information, Log, Serial, Error, Extra }
    
    public static class Debug
    {        
        public static void Error(string msg) => Write(DebugType.Error, msg);

        public static void Extra(string msg) => Write(DebugType.Extra, msg);

        public static void Serial(string msg) => Write(DebugType.Serial, msg);

        public static void Log(string msg) => Write(DebugType.Log, msg);

        public static void Write(DebugType type, string msg)
        {
            // Frame 2 skips Write and one shortcut, so calling Write directly reports the caller's
            // caller instead.
            StackFrame trace = new StackFrame(2, true);
            string filePath = trace.GetFileName();
            // Without debug symbols the path is empty, giving "NA"; splitting on both separators
            // handles Windows and Unix paths.
            string[] fileParts = String.IsNullOrEmpty(filePath) ? new[] { "NA" } : filePath.Split('\\', '/');
            string fileName = fileParts[fileParts.Length - 1];            
            string callerInfo = $"{fileName}|{trace.GetMethod().Name}:{trace.GetFileLineNumber()}";

            Console.WriteLine($"{callerInfo}-{type}: {msg}");
        }
    }
}
