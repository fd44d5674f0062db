using System;
using System.IO;
using System.Xml;
using log4net.Core;

/// <summary>
/// The log4j layout through an XmlTextWriter: log4net 2.0.12's XmlWriter on .NET refuses "log4j:" names.
/// </summary>
class Log4jXmlLayout : log4net.Layout.XmlLayoutSchemaLog4j
{
    public override void Format(TextWriter writer, LoggingEvent loggingEvent)
    {
        XmlTextWriter xmlWriter = new XmlTextWriter(writer);
        xmlWriter.Namespaces = false;
        FormatXml(xmlWriter, loggingEvent);
        xmlWriter.WriteWhitespace(Environment.NewLine);
        xmlWriter.Flush();
    }
}
