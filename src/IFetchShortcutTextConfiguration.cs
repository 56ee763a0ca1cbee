/*
 * Supplies how long the clipboard listener waits before it is removed.
 */
using System;

namespace DeepL.ViewModels.Clipboard
{
    public interface IFetchShortcutTextConfiguration
    {
        TimeSpan TimeoutDurationForClipboardListening { get; }
    }
}
