/*
 * Immutable value that holds clipboard Unicode text together with a list of format names.
 */
namespace DeepL.ViewModels.Clipboard
{
    public struct ClipboardUnicodeContent
    {
        public ClipboardUnicodeContent(string unicodeText, string[] formats)
        {
            this.UnicodeText = unicodeText;
            this.Formats = formats;
        }

        public string UnicodeText { get; }

        public string[] Formats { get; }
    }
}
