/*
 * Implements clipboard copy and paste. Copying goes through the retrying writer, so a failure to
 * open the clipboard is retried. Pasting simulates the paste key through the native methods
 * wrapper.
 */
using DeepL.Models.Translator;
using DeepL.Utilities.Native;

namespace DeepL.ViewModels.Clipboard
{
    internal class ClipboardNative : IClipboardNative
    {
        private readonly RetryClipboardWriter retryClipboardWriter;
        private readonly INativeMethods nativeMethods;

        public ClipboardNative(INativeMethods nativeMethods, RetryClipboardWriter retryClipboardWriter)
        {
            this.retryClipboardWriter = retryClipboardWriter;
            this.nativeMethods = nativeMethods;
        }

        public void Copy(string text)
        {
            this.retryClipboardWriter.Copy(text);
        }

        public void Paste()
        {
            this.nativeMethods.SendPasteKey();
        }
    }
}
