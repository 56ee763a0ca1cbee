// Stand-in for the keyboard shortcut tracking of the Windows desktop: each tracker hooks the
// stand-in keyboard until it is disposed.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using DeepL.Utilities.Native;
using DeepL.ViewModels.Clipboard;

namespace Stubs
{
    public sealed class TrackShortcutFactory : ITrackShortcutFactory
    {
        private readonly Desktop desktop;

        public TrackShortcutFactory(Desktop desktop)
        {
            this.desktop = desktop;
        }

        public ITrackShortcut CreateDefaultTrackShortcut() =>
            new TrackShortcut(this.desktop, press => press.Key == null);

        public ITrackShortcut CreateSingleKeyTrackShortcut(Key key) =>
            new TrackShortcut(this.desktop, press => press.Key == key);

        public ITrackShortcut CreateModifierLessSingleKeyTrackShortcut(Key key) =>
            new TrackShortcut(this.desktop, press => press.Key == key && !press.WithModifier);

        private sealed class TrackShortcut : ITrackShortcut
        {
            private readonly Subject<Unit> triggering = new Subject<Unit>();
            private readonly IDisposable keyboardHook;

            public TrackShortcut(Desktop desktop, Func<KeyPress, bool> matches)
            {
                this.keyboardHook = desktop.HookKeyboard(press =>
                {
                    if (matches(press))
                    {
                        this.triggering.OnNext(Unit.Default);
                    }
                });
            }

            public IObservable<Unit> ObserveShortcutTriggering => this.triggering;

            public void Dispose()
            {
                this.keyboardHook.Dispose();
                this.triggering.OnCompleted();
            }
        }
    }
}
