/*
 * Abstracts reading and writing clipboard Unicode text; reading may return null.
 */
namespace DeepL.ViewModels.Clipboard
{
    public interface IClipboardWrapper
    {
        ClipboardUnicodeContent? GetContentAsUnicodeText();

        void SetContentAsUnicodeText(string text);
    }
}
