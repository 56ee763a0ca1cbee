using System;

namespace DeepL.Models.Translator
{
    /// <summary>
    /// Shortcut text read from the clipboard, with the clipboard sequence number of the change that
    /// brought it. Empty has sequence number 0 and no text.
    /// </summary>
    public class ClipboardShortcutText : ShortcutText
    {
        public static readonly ClipboardShortcutText Empty = new ClipboardShortcutText(0, IntPtr.Zero, 0, null);

        public ClipboardShortcutText(int sourceProcessId, IntPtr sourceWindowHandle, int sequenceNumber, string text)
            : base(sourceProcessId, sourceWindowHandle, text)
        {
            this.SequenceNumber = sequenceNumber;
        }

        public int SequenceNumber { get; }
    }
}
