/*
 * Tests that TranslatorShortcutListener follows user preferences and the shortcut's on/off status.
 * Setting the custom key F9 should replace the default-shortcut tracker with a single F9 tracker,
 * and switching the shortcut off should remove every keyboard hook. Switching it back on should
 * bring F9 back. The listener's texts are forwarded into a Subject, and Captures presses a key and
 * waits for the next text.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using DeepL.Models.Translator;
using DeepL.Utilities.Native;
using Stubs;
using Xunit;

namespace DeepL.ViewModels.Clipboard.Test
{
    public class TranslatorShortcutListenerTests
    {
        private readonly Desktop desktop = new Desktop();
        /// <summary>
        /// A relay lets each Captures call take a fresh subscription for just the next text.
        /// </summary>
        private readonly Subject<ShortcutText> captured = new Subject<ShortcutText>();

        [Fact]
        public async Task FollowsCustomKeyAndShortcutStatus()
        {
            this.desktop.OpenWindow(Environment.ProcessId + 1, "Hello").Select("Hello");
            var preferences = new UserPreferences();
            var status = new ShortcutStatus();
            var logger = new ConsoleLogger(new StringWriter());
            using var compositeDisposable = new CompositeDisposable();
            var listener = new TranslatorShortcutListener(
                new TrackShortcutFactory(this.desktop),
                trigger => FetchShortcutTextTests.Create(trigger, this.desktop, logger),
                preferences,
                status,
                compositeDisposable);
            using var subscription = listener.ObserveClipboardTexts.Subscribe(this.captured);

            preferences.IsCustomShortcutKeyEnabled = true;
            // With the custom key enabled but no key set yet, the default shortcut is still
            // expected to capture.
            Assert.True(await this.Captures(this.desktop.PressDefaultShortcut));

            preferences.CustomShortcutKey = Key.F9;
            // A single keyboard hook shows that the default-shortcut tracker was disposed when F9
            // was set, not kept next to the new one.
            Assert.Equal(1, this.desktop.KeyboardHookCount);
            Assert.False(await this.Captures(this.desktop.PressDefaultShortcut));
            Assert.True(await this.Captures(() => this.desktop.PressKey(Key.F9)));

            status.IsShortcutEnabled = false;
            // Switching the shortcut off must leave no keyboard hook on the desktop.
            Assert.Equal(0, this.desktop.KeyboardHookCount);
            Assert.False(await this.Captures(() => this.desktop.PressKey(Key.F9)));

            status.IsShortcutEnabled = true;
            // After switching back on, F9 captures again, so the custom key is kept across the off
            // and on.
            Assert.True(await this.Captures(() => this.desktop.PressKey(Key.F9)));
        }

        private async Task<bool> Captures(Action press)
        {
            // Subscribes before pressing, so a text published during the press is not missed.
            var next = this.captured.FirstAsync().Timeout(TimeSpan.FromMilliseconds(500)).ToTask();
            press();
            // ContinueWith turns a timeout or fault into false instead of an exception; each false
            // result costs the full 500 ms.
            return await next.ContinueWith(task => task.Status == TaskStatus.RanToCompletion);
        }
    }
}
