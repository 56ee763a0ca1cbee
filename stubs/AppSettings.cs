// Stand-ins for the app parts that the library's caller hands in: the user's shortcut settings
// and the shortcut's on/off status, set by a caller, each change announced.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Translator;
using DeepL.Utilities.Native;

namespace Stubs
{
    public sealed class UserPreferences : IUserPreferencesHandling
    {
        private readonly Subject<Unit> changes = new Subject<Unit>();
        private bool isCustomShortcutKeyEnabled;
        private Key? customShortcutKey;

        public IObservable<Unit> ObserveCustomShortcutKeyChanges => this.changes;

        public bool IsCustomShortcutKeyEnabled
        {
            get => this.isCustomShortcutKeyEnabled;
            set
            {
                this.isCustomShortcutKeyEnabled = value;
                this.changes.OnNext(Unit.Default);
            }
        }

        public Key? CustomShortcutKey
        {
            get => this.customShortcutKey;
            set
            {
                this.customShortcutKey = value;
                this.changes.OnNext(Unit.Default);
            }
        }
    }

    public sealed class ShortcutStatus : IShortcutStatusChanger
    {
        private readonly Subject<bool> changes = new Subject<bool>();
        private bool isShortcutEnabled = true;

        public IObservable<bool> Changes => this.changes;

        public bool IsShortcutEnabled
        {
            get => this.isShortcutEnabled;
            set
            {
                this.isShortcutEnabled = value;
                this.changes.OnNext(value);
            }
        }
    }
}
