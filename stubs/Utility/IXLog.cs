// Stand-in for the maker's logging library: the log interface.
namespace Utility.Export
{
    /// <summary>
    /// A log for one type.
    /// </summary>
    public interface IXLog
    {
        void Debug(object message);
        void Error(object message);
        void Fatal(object message);
    }
}
