using System;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using DeepL.Utilities.Logging;
using Stubs;
using Xunit;

namespace DeepL.ViewModels.Clipboard.Test
{
    public class FetchShortcutTextTests
    {
        private readonly Desktop desktop = new Desktop();
        private readonly Subject<Unit> trigger = new Subject<Unit>();
        private readonly StringWriter log = new StringWriter();

        /// <summary>
        /// Internal and static so that TranslatorShortcutListenerTests can build the same fetcher.
        /// When keys is null, the desktop sends the keystrokes.
        /// </summary>
        internal static FetchShortcutText Create(IObservable<Unit> trigger, Desktop desktop, ILogger logger, IKeyboardSendKeys keys = null) =>
            new FetchShortcutText(
                trigger, new FetchShortcutTextConfiguration(), keys ?? desktop, desktop, desktop, desktop, logger,
                onClipboardChanged => new HwndSourceWrapper(desktop, onClipboardChanged));

        [Fact]
        public async Task CapturesSelectionOfOtherProcessAndStopsListening()
        {
            var window = this.desktop.OpenWindow(Environment.ProcessId + 1, "Say Hello world now");
            window.Select("Hello world");
            using var fetch = Create(this.trigger, this.desktop, new ConsoleLogger(this.log));
            // The capture subscribes before the trigger fires, because a Subject does not replay,
            // so a text published earlier would be missed. The one-second Timeout turns a missing
            // capture into a failed test instead of a hang.
            var capture = fetch.ObserveClipboardTexts.FirstAsync().Timeout(TimeSpan.FromSeconds(1)).ToTask();

            this.trigger.OnNext(Unit.Default);
            var text = await capture;

            // The published text must name the window in front as its source: its text, its
            // process id and its handle.
            Assert.Equal(("Hello world", window.ProcessId, window.Handle), (text.Text, text.SourceProcessId, text.SourceWindowHandle));
            // Once the capture is published, both the clipboard format listener and the window
            // hook must be gone.
            Assert.Equal((0, 0), (this.desktop.ClipboardListenerCount, this.desktop.HookCount));
        }

        [Fact]
        public async Task IgnoresShortcutInOwnProcess()
        {
            // The window belongs to the test's own process, and the assertions below expect that
            // nothing happens.
            this.desktop.OpenWindow(Environment.ProcessId, "mine").Select("mine");
            using var fetch = Create(this.trigger, this.desktop, new ConsoleLogger(this.log));
            var published = 0;
            using var subscription = fetch.ObserveClipboardTexts.Subscribe(_ => published++);

            this.trigger.OnNext(Unit.Default);
            // The 200 ms wait gives asynchronous handling time to run; it can only show that
            // nothing was published within that span.
            await Task.Delay(200);

            Assert.Equal(0, published);
            // Sequence number 0 means no copy reached the clipboard at all, not just that a copy
            // went unpublished.
            Assert.Equal((0, 0, 0), (this.desktop.GetClipboardSequenceNumber(), this.desktop.ClipboardListenerCount, this.desktop.HookCount));
        }

        [Fact]
        public async Task StopsListeningAfterTimeoutWhenNothingIsSelected()
        {
            // No Select, so the selection is empty and the desktop's Ctrl+Insert writes nothing;
            // no clipboard change ever arrives.
            this.desktop.OpenWindow(Environment.ProcessId + 1, "nothing selected");
            using var fetch = Create(this.trigger, this.desktop, new ConsoleLogger(this.log));
            var published = 0;
            using var subscription = fetch.ObserveClipboardTexts.Subscribe(_ => published++);

            this.trigger.OnNext(Unit.Default);
            await Task.Delay(300);
            // 300 ms after the trigger the fetcher is still waiting, with one listener and one
            // hook registered.
            Assert.Equal((1, 1), (this.desktop.ClipboardListenerCount, this.desktop.HookCount));
            await Task.Delay(1200);

            Assert.Equal(0, published);
            // The listening timeout of a default FetchShortcutTextConfiguration is expected to end
            // between the two checks, 300 ms and 1500 ms after the trigger.
            Assert.Equal((0, 0), (this.desktop.ClipboardListenerCount, this.desktop.HookCount));
        }

        [Fact]
        public async Task LogsWarningAndStopsListeningWhenSendingKeysFails()
        {
            this.desktop.OpenWindow(Environment.ProcessId + 1, "text").Select("text");
            using var fetch = Create(this.trigger, this.desktop, new ConsoleLogger(this.log), new FailingKeys());

            this.trigger.OnNext(Unit.Default);
            await Task.Delay(300);

            // ConsoleLogger fills the template's placeholder with the exception's ToString, which
            // begins with the type name and the message.
            Assert.Contains("[WRN] Exception during sending keys: System.InvalidOperationException: blocked", this.log.ToString());
            Assert.Equal((0, 0), (this.desktop.ClipboardListenerCount, this.desktop.HookCount));
        }

        private sealed class FailingKeys : IKeyboardSendKeys
        {
            /// <summary>
            /// Throws on every call, so each attempt to send keys fails.
            /// </summary>
            public void SendKeys(string keys) => throw new InvalidOperationException("blocked");
        }
    }
}
