using System;

namespace DeepL.Utilities.Native
{
    /// <summary>
    /// The Windows calls used for the clipboard, window processes and the paste key.
    /// </summary>
    public interface INativeMethods
    {
        void SendPasteKey();

        bool AddClipboardFormatListener(IntPtr hwnd);

        bool RemoveClipboardFormatListener(IntPtr hwnd);

        uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        int GetClipboardSequenceNumber();
    }
}
