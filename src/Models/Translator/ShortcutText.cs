using System;

namespace DeepL.Models.Translator
{
    /// <summary>
    /// Text captured on the shortcut, with the process and window it came from.
    /// </summary>
    public class ShortcutText
    {
        public ShortcutText(int sourceProcessId, IntPtr sourceWindowHandle, string text)
        {
            this.SourceProcessId = sourceProcessId;
            this.SourceWindowHandle = sourceWindowHandle;
            this.Text = text;
        }

        public int SourceProcessId { get; }

        public IntPtr SourceWindowHandle { get; }

        public string Text { get; }
    }
}
