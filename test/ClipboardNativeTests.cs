using System;
using System.Runtime.InteropServices;
using Stubs;
using Xunit;

namespace DeepL.ViewModels.Clipboard.Test
{
    public class ClipboardNativeTests
    {
        /// <summary>
        /// unchecked lets these hex values, which are above int.MaxValue, wrap into the negative
        /// ints that COMException.HResult reports.
        /// </summary>
        private const int CannotOpenClipboard = unchecked((int)0x800401D0);
        private const int OtherError = unchecked((int)0x80004005);
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test starts on an empty
        /// Desktop with clipboard sequence number 0.
        /// </summary>
        private readonly Desktop desktop = new Desktop();

        [Fact]
        public void CopyPutsTextOnClipboardAndIgnoresNull()
        {
            var clipboard = new ClipboardNative(this.desktop, new RetryClipboardWriter(this.desktop));

            clipboard.Copy(null);
            // A sequence number still at 0 shows that the null copy never reached the desktop.
            Assert.Equal(0, this.desktop.GetClipboardSequenceNumber());

            clipboard.Copy("Hallo");
            Assert.Equal("Hallo", this.desktop.GetContentAsUnicodeText()?.UnicodeText);
        }

        /// <summary>
        /// Trace of the rows: with 2 failures, tries 1 and 2 throw and try 3 writes "Hallo". With 3
        /// failures, all three tries throw and the exception escapes. OtherError stops after the
        /// first try.
        /// </summary>
        [Theory]
        [InlineData(2, CannotOpenClipboard, 3, "Hallo")]
        [InlineData(3, CannotOpenClipboard, 3, null)]
        [InlineData(3, OtherError, 1, null)]
        public void CopyRetriesOnlyWhileClipboardIsHeldOpen(int failures, int hResult, int expectedTries, string expectedText)
        {
            var busyClipboard = new BusyClipboard(this.desktop, failures, hResult);
            var clipboard = new ClipboardNative(this.desktop, new RetryClipboardWriter(busyClipboard));

            var thrown = Record.Exception(() => clipboard.Copy("Hallo"));

            // The test expects no COMException when text arrived, and otherwise one carrying the
            // injected HResult; `as` yields null both for no exception and for any other exception
            // type.
            Assert.Equal(expectedText == null ? hResult : null, (thrown as COMException)?.HResult);
            Assert.Equal(expectedTries, busyClipboard.Tries);
            Assert.Equal(expectedText, this.desktop.GetContentAsUnicodeText()?.UnicodeText);
        }

        [Fact]
        public void PasteReplacesSelectionOfWindowInFront()
        {
            // Using the test's process id plus one makes the window belong to a process other than
            // the test's own.
            var window = this.desktop.OpenWindow(Environment.ProcessId + 1, "Hallo world");
            window.Select("world");
            this.desktop.SetContentAsUnicodeText("Welt");

            new ClipboardNative(this.desktop, new RetryClipboardWriter(this.desktop)).Paste();

            // The selection "world" (start 6, length 5) is replaced by the clipboard's "Welt".
            Assert.Equal("Hallo Welt", window.Text);
        }

        /// <summary>
        /// Held open by another process for the first failures writes, then hands on to the desktop.
        /// </summary>
        private sealed class BusyClipboard : IClipboardWrapper
        {
            private readonly Desktop desktop;
            private readonly int failures;
            private readonly int hResult;

            public BusyClipboard(Desktop desktop, int failures, int hResult)
            {
                this.desktop = desktop;
                this.failures = failures;
                this.hResult = hResult;
            }

            public int Tries { get; private set; }

            public ClipboardUnicodeContent? GetContentAsUnicodeText() => this.desktop.GetContentAsUnicodeText();

            public void SetContentAsUnicodeText(string text)
            {
                // Tries is raised before the comparison, so with failures 2 the first two calls
                // throw and the third goes through.
                if (++this.Tries <= this.failures)
                {
                    throw new COMException("Clipboard busy", this.hResult);
                }

                this.desktop.SetContentAsUnicodeText(text);
            }
        }
    }
}
