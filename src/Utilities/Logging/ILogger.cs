namespace DeepL.Utilities.Logging
{
    /// <summary>
    /// Writes log entries; a warning takes a message template with its property values.
    /// </summary>
    public interface ILogger
    {
        void Info(string message);

        void Warning(string messageTemplate, params object[] propertyValues);
    }
}
