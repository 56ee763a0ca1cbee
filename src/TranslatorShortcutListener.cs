/*
 * Builds the stream of captured shortcut texts and rebuilds the shortcut tracking whenever the
 * custom shortcut key or the shortcut status changes. Each rebuild creates a tracker and a fetcher
 * fed by its triggers and replaces the previous pair. Switch then forwards only texts from the
 * newest fetcher. The work runs when ObserveClipboardTexts is subscribed, not in the constructor.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Translator;
using DeepL.Utilities.Extensions;

namespace DeepL.ViewModels.Clipboard
{
    internal class TranslatorShortcutListener : ITranslatorShortcutListener
    {
        public TranslatorShortcutListener(
            ITrackShortcutFactory trackShortcutFactory,
            Func<IObservable<Unit>, IFetchShortcutText> fetchClipboardTextOnShortcutFactory,
            IUserPreferencesHandling userPreferencesHandling,
            IShortcutStatusChanger shortcutStatusChanger,
            CompositeDisposable compositeDisposable)
        {
            // Holds the live tracker and fetcher; assigning a new set disposes the previous one,
            // and the passed container disposes the last.
            var currentTracking = new SerialDisposable()
                .DisposeLaterBy(compositeDisposable);

            // The prepended value runs the first setup as soon as the stream is subscribed,
            // without waiting for a change.
            this.ObserveClipboardTexts = userPreferencesHandling.ObserveCustomShortcutKeyChanges
                .Merge(shortcutStatusChanger.Changes.Select(_ => default(Unit)))
                .Prepend(default(Unit))
                .Select(_ =>
                {
                    if (!shortcutStatusChanger.IsShortcutEnabled)
                    {
                        // When the shortcut is disabled, the old tracking is released and a stream
                        // that never emits keeps Switch idle.
                        currentTracking.Disposable = Disposable.Empty;
                        return Observable.Never<ClipboardShortcutText>();
                    }

                    var compositeDisposable = new CompositeDisposable();

                    ITrackShortcut trackShortcut;
                    // A custom key is used only if it is both enabled and set; otherwise the
                    // default shortcut is tracked.
                    if (userPreferencesHandling.IsCustomShortcutKeyEnabled
                        && userPreferencesHandling.CustomShortcutKey is { } key)
                    {
                        trackShortcut = trackShortcutFactory.CreateSingleKeyTrackShortcut(key);
                    }
                    else
                    {
                        trackShortcut = trackShortcutFactory.CreateDefaultTrackShortcut();
                    }

                    trackShortcut.DisposeLaterBy(compositeDisposable);

                    var result = fetchClipboardTextOnShortcutFactory(trackShortcut.ObserveShortcutTriggering)
                        .DisposeLaterBy(compositeDisposable);

                    currentTracking.Disposable = compositeDisposable;

                    return result.ObserveClipboardTexts;
                })
                .Switch();
        }

        public IObservable<ShortcutText> ObserveClipboardTexts { get; }
    }
}
