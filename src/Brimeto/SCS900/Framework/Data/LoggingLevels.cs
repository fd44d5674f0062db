/*
 * Values follow declaration order, Debug 0 to Warning 4, which the logger test indexes by.
 */
namespace Brimeto.SCS900.Framework.Data
{
    public enum LoggingLevels
    {
        Debug,
        Error,
        Fatal,
        Info,
        Warning
    }
}
