/*
 * Stream of texts captured through the shortcut; disposing it stops the capture.
 */
using System;
using DeepL.Models.Translator;

namespace DeepL.ViewModels.Clipboard
{
    public interface IFetchShortcutText : IDisposable
    {
        IObservable<ShortcutText> ObserveClipboardTexts { get; }
    }
}
