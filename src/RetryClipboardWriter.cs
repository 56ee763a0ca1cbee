/*
 * Writes text to the clipboard and retries briefly when the write fails with the
 * cannot-open-clipboard COM error.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeepL.ViewModels.Clipboard
{
    internal sealed class RetryClipboardWriter
    {
        private static readonly int cannotOpenClipboard = -2147221040;
        private static readonly int maximalTries = 3;

        private static readonly TimeSpan wait = TimeSpan.FromMilliseconds(20);

        private readonly IClipboardWrapper clipboardWrapper;

        public RetryClipboardWriter(IClipboardWrapper clipboardWrapper)
        {
            this.clipboardWrapper = clipboardWrapper;
        }

        public void Copy(string text)
        {
            // Null text is skipped without writing anything.
            if (text == null)
            {
                return;
            }

            var tries = 0;
            // Allows three attempts with 20 ms sleeps between them: tries counts 1, 2, 3, and a
            // third failure rethrows. Other exceptions propagate at once, and a success breaks out
            // before any sleep.
            while (tries++ < maximalTries)
            {
                try
                {
                    this.clipboardWrapper.SetContentAsUnicodeText(text);
                    break;
                }
                catch (COMException e) when (e.HResult == cannotOpenClipboard)
                {
                    if (tries >= maximalTries)
                    {
                        throw;
                    }
                }

                Thread.Sleep(wait);
            }
        }
    }
}
