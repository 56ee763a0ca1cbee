namespace DeepL.Models.Translator
{
    /// <summary>
    /// Writes text to the clipboard and pastes it into the application in front.
    /// </summary>
    public interface IClipboardNative
    {
        void Copy(string text);

        void Paste();
    }
}
