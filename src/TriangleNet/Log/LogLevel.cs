/*
 * Enum of three log severities, ordered Info, then Warning, then Error.
 */
namespace TriangleNet.Log {

    public enum LogLevel {
        Info,
        Warning,
        Error
    }

}
