/*
 * Logger writes the member name in brackets, so renaming a member changes the log text.
 */
namespace QuickTransferLibV2.Logs
{
    public enum LOGGER_LEVEL
    {
        trace,
        DEBUG,
        MESSAGE,
        MINOR,
        LOGGER_WARN,
        eLOGGER_LEVEL_ERROR,
        LOGGER_EXCEPTION,
        LOGLEVEL_FATAL,
        FORCE
    }
}
