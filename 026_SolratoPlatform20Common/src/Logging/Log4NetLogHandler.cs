/*
 * Exported through MEF as the ILogHandler, it configures log4net once, on construction, from the
 * application's "log4net" config section. It then hands out Log4NetLogger wrappers by type or by
 * name.
 */
using System;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Xml;
using log4net;
using log4net.Config;

namespace Solrato.Platform20.Common.Logging
{
    [Export(typeof(ILogHandler))]
    public class Log4NetLogHandler : ILogHandler
    {
        public Log4NetLogHandler()
        {
            // Without such a section GetSection returns null, and log4net is not configured here.
            XmlElement? element = (XmlElement)ConfigurationManager.GetSection("log4net");
            if (element != null)
            {
                XmlConfigurator.Configure(element);
            }
        }

        public ILogger GetLogger(Type type)
        {
            return new Log4NetLogger(log4net.LogManager.GetLogger(type));
        }

        public ILogger GetLogger(string loggerName)
        {
            return new Log4NetLogger(log4net.LogManager.GetLogger(loggerName));
        }
    }
}
