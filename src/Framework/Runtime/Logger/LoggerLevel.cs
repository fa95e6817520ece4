/*
 * Log severities, ordered from Debug, the lowest, to Fatal, the highest.
 */
namespace Framework.Runtime.Logger
{
    public enum LoggerLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
}
