/*
 * Captures text selected in another application when a shortcut fires. Each trigger runs
 * OnShortcutTriggered, which registers a clipboard listener, records the current clipboard
 * sequence number and sends the copy keys to the foreground window. Each clipboard change then
 * reaches OnClipboardChanged through the window hook, which reads the text into a subject.
 * ObserveClipboardTexts passes on only changes newer than the recorded number, and the first such
 * change, or the timeout, removes the listener again. Triggers are ignored while this
 * application's own window is active.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.ActiveWindow;
using DeepL.Models.Translator;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Native;

namespace DeepL.ViewModels.Clipboard
{
    internal class FetchShortcutText : IFetchShortcutText
    {
        private readonly CompositeDisposable compositeDisposable = new CompositeDisposable();
        private readonly IKeyboardSendKeys keyboardSendKeys;
        private readonly IActiveWindowListener activeWindowListener;
        private readonly INativeMethods nativeMethods;
        private readonly IClipboardWrapper clipboardWrapper;
        private readonly ILogger logger;
        private readonly Subject<ClipboardShortcutText> clipboardTexts;
        private readonly IHwndSourceWrapper hwndSourceWrapper;
        private readonly int myProcessId;
        /// <summary>
        /// Holds the cancellation for the running timeout; assigning a new value disposes the old
        /// one, which cancels its pending delay.
        /// </summary>
        private readonly SerialDisposable timeoutCancellation = new SerialDisposable();
        private readonly TimeSpan timeoutDurationForClipboardListening;
        /// <summary>
        /// Clipboard sequence number read just before the copy keys are sent; only changes with a
        /// higher number count as the copied selection.
        /// </summary>
        private int sequenceNumberToSurpass;

        public FetchShortcutText(
            IObservable<Unit> trigger,
            IFetchShortcutTextConfiguration fetchShortcutTextConfiguration,
            IKeyboardSendKeys keyboardSendKeys,
            IActiveWindowListener activeWindowListener,
            INativeMethods nativeMethods,
            IClipboardWrapper clipboardWrapper,
            ILogger logger,
            Func<Action<int>, IHwndSourceWrapper> hwndSourceWrapperFactory)
        {
            this.keyboardSendKeys = keyboardSendKeys;
            this.activeWindowListener = activeWindowListener;
            this.nativeMethods = nativeMethods;
            this.clipboardWrapper = clipboardWrapper;
            this.logger = logger;

            this.clipboardTexts = new Subject<ClipboardShortcutText>().DisposeLaterBy(this.compositeDisposable);
            this.timeoutDurationForClipboardListening = fetchShortcutTextConfiguration.TimeoutDurationForClipboardListening;

            this.timeoutCancellation.DisposeLaterBy(this.compositeDisposable);

            this.myProcessId = Process.GetCurrentProcess().Id;
            // The factory receives OnClipboardChanged as the callback that the window hook invokes
            // on each clipboard change.
            this.hwndSourceWrapper = hwndSourceWrapperFactory(this.OnClipboardChanged);

            trigger
                .SelectMany(_ => this.OnShortcutTriggered())
                .Subscribe()
                .DisposeLaterBy(this.compositeDisposable);
        }

        /// <summary>
        /// The filter and Distinct drop changes older than the trigger and repeated notifications
        /// for one number: with 41 recorded, changes numbered 41, 42 and 42 again yield a single
        /// item, 42. The Do step then cancels the timeout and removes the listener, so one copy
        /// yields one text.
        /// </summary>
        public IObservable<ShortcutText> ObserveClipboardTexts => this.clipboardTexts
            .Where(ct => ct.SequenceNumber > this.sequenceNumberToSurpass)
            .Distinct(ct => ct.SequenceNumber)
            .Do(ct =>
            {
                this.timeoutCancellation.Disposable = Disposable.Empty;

                this.UnhookClipboardListening();
            })
            .OfType<ShortcutText>()
            .AsObservable();

        /// <summary>
        /// Registers the window handle as a clipboard format listener and starts the timeout that
        /// removes it if no copy arrives.
        /// </summary>
        private void HookClipboardListening()
        {
            this.hwndSourceWrapper.SetToEmpty();

            this.nativeMethods.AddClipboardFormatListener(this.hwndSourceWrapper.Handle);
            this.hwndSourceWrapper.AddHook();

            var cts = new CancellationTokenSource();
            this.timeoutCancellation.Disposable = new CancellationDisposable(cts);
            this.Timeout(cts.Token);
        }

        /// <summary>
        /// Its caller does not await it. On expiry it removes the listener; cancellation through
        /// the timeout slot ends it through the ignored OperationCanceledException.
        /// </summary>
        private async Task Timeout(CancellationToken ct)
        {
            try
            {
                await Task.Delay(this.timeoutDurationForClipboardListening, ct).ConfigureAwait(false);
                this.UnhookClipboardListening();
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void UnhookClipboardListening()
        {
            // The IsSet check makes repeated calls harmless, since the Do step, the timeout, a
            // failed key send and Dispose can all call this.
            if (this.hwndSourceWrapper.IsSet)
            {
                this.hwndSourceWrapper.RemoveHook();
                this.nativeMethods.RemoveClipboardFormatListener(this.hwndSourceWrapper.Handle);
                this.hwndSourceWrapper.SetToNull();
            }
        }

        private void OnClipboardChanged(int pId)
        {
            this.nativeMethods.GetWindowThreadProcessId(this.activeWindowListener.ActiveWindowHandle, out var sourceProcessId);

            int sequenceNumber = this.nativeMethods.GetClipboardSequenceNumber();
            var clipboardText = this.GetClipboardText((int)sourceProcessId, sequenceNumber);

            // Hook callbacks can still arrive after Dispose has released the subject.
            try
            {
                this.clipboardTexts.OnNext(clipboardText);
                this.logger.Info("Shortcut by Clipboard");
            }
            catch (ObjectDisposedException)
            {
                // Was disposed
            }
        }

        private ClipboardShortcutText GetClipboardText(int sourceProcessId, int sequenceNumber)
        {
            try
            {
                var unicodeText = this.clipboardWrapper.GetContentAsUnicodeText()?.UnicodeText;

                // Any read failure or non-text content gives the Empty value, and the sequence
                // number filter later drops it.
                if (unicodeText != null)
                {
                    return new ClipboardShortcutText(sourceProcessId, this.activeWindowListener.ActiveWindowHandle, sequenceNumber, unicodeText);
                }
            }
            catch (Exception)
            {
            }

            return ClipboardShortcutText.Empty;
        }

        private async Task<Unit> OnShortcutTriggered()
        {
            this.nativeMethods.GetWindowThreadProcessId(this.activeWindowListener.ActiveWindowHandle, out var sourceProcessId);
            // Nothing is copied while this application is in the foreground, so no listener is
            // hooked.
            if (sourceProcessId == this.myProcessId)
            {
                return default;
            }

            this.HookClipboardListening();
            try
            {
                this.sequenceNumberToSurpass = this.nativeMethods.GetClipboardSequenceNumber();

                await Task.Delay(TimeSpan.FromMilliseconds(20)).ConfigureAwait(false);

                // SendKeys notation for Ctrl+Insert, the Windows copy shortcut, which makes the
                // foreground application copy its selection.
                this.keyboardSendKeys.SendKeys("^{INS}");
            }
            catch (Exception ex)
            {
                this.logger.Warning("Exception during sending keys: {Exception}", ex);
                // A failed send leaves no copy to wait for, so the listener is removed at once;
                // the timeout still runs but then finds nothing hooked.
                this.UnhookClipboardListening();
            }

            return default;
        }

        public void Dispose()
        {
            this.compositeDisposable.Dispose();
            this.UnhookClipboardListening();
        }
    }
}
