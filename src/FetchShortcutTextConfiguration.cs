/*
 * Supplies a fixed one-second limit for waiting on the clipboard change.
 */
using System;

namespace DeepL.ViewModels.Clipboard
{
    internal class FetchShortcutTextConfiguration : IFetchShortcutTextConfiguration
    {
        public TimeSpan TimeoutDurationForClipboardListening => TimeSpan.FromSeconds(1);
    }
}
