/*
 * Read-only log entry contract giving a timestamp, a severity level, message text and extra info.
 */
using System;

namespace TriangleNet.Log
{
    public interface ILogItem
    {
        DateTime Time { get; }

        LogLevel Level { get; }

        string Message { get; }

        string Info { get; }

    }
}
