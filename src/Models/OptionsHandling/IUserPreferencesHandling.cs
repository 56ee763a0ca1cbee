using System;
using System.Reactive;
using DeepL.Utilities.Native;

namespace DeepL.Models.OptionsHandling
{
    /// <summary>
    /// The user's custom shortcut key settings; each change of them is announced.
    /// </summary>
    public interface IUserPreferencesHandling
    {
        IObservable<Unit> ObserveCustomShortcutKeyChanges { get; }

        bool IsCustomShortcutKeyEnabled { get; }

        Key? CustomShortcutKey { get; }
    }
}
