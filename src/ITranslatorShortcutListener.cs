/*
 * Exposes the texts captured each time the translator shortcut is used.
 */
using System;
using DeepL.Models.Translator;

namespace DeepL.ViewModels.Clipboard
{
    public interface ITranslatorShortcutListener
    {
        IObservable<ShortcutText> ObserveClipboardTexts { get; }
    }
}
