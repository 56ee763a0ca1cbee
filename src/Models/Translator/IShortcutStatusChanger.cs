using System;

namespace DeepL.Models.Translator
{
    /// <summary>
    /// Tells whether the translate shortcut is on, and announces each change of it.
    /// </summary>
    public interface IShortcutStatusChanger
    {
        bool IsShortcutEnabled { get; }

        IObservable<bool> Changes { get; }
    }
}
