// Stand-in for the app's logger: writes each entry as a line, to the console unless a caller
// hands in another writer.
using System;
using System.IO;
using System.Text.RegularExpressions;
using DeepL.Utilities.Logging;

namespace Stubs
{
    public sealed class ConsoleLogger : ILogger
    {
        private readonly TextWriter writer;

        public ConsoleLogger(TextWriter writer = null)
        {
            this.writer = writer ?? Console.Out;
        }

        public void Info(string message)
        {
            this.writer.WriteLine("[INF] " + message);
        }

        /// <summary>
        /// Fills the template's {Name} placeholders with the values, in order.
        /// </summary>
        public void Warning(string messageTemplate, params object[] propertyValues)
        {
            var next = 0;
            var message = Regex.Replace(messageTemplate, @"\{\w+\}", placeholder =>
                next < propertyValues.Length ? Convert.ToString(propertyValues[next++]) : placeholder.Value);
            this.writer.WriteLine("[WRN] " + message);
        }
    }
}
