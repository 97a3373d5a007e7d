/*
 * Base for log sinks. The public WriteLine picks a format from the argument, then the writer's own
 * Format, then MyTrace.Format, and passes the formatted or raw text to the subclass.
 */
namespace Solrato.InstrumentCommunication.Trace
{
    public abstract class LogWriterBase
    {
        public LogFormat Format { get; set; }

        public void WriteLine(LogFormat format, string name, int id, string message)
        {
            format = format ?? Format ?? MyTrace.Format;
            if (null == format)
            {
                WriteLine(message);
            }
            else
            {
                WriteLine(format.Format(name, id, message));
            }
        }

        protected abstract void WriteLine(string message);
    }
}
