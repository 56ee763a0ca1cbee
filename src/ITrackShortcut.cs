/*
 * Signals each press of the tracked shortcut; disposing it stops the tracking.
 */
using System;
using System.Reactive;

namespace DeepL.ViewModels.Clipboard
{
    public interface ITrackShortcut : IDisposable
    {
        IObservable<Unit> ObserveShortcutTriggering { get; }
    }
}
