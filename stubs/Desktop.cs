// Stand-in for the Windows desktop, a host these machines lack: windows of processes, the one in
// front, the clipboard with its sequence number and format listeners, keystrokes and the keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DeepL.Models.ActiveWindow;
using DeepL.Utilities.Native;
using DeepL.ViewModels.Clipboard;

namespace Stubs
{
    /// <summary>
    /// A press on the stand-in keyboard: the default shortcut when Key is null, else one key, with
    /// or without a modifier held.
    /// </summary>
    public readonly record struct KeyPress(Key? Key, bool WithModifier);

    public sealed class Desktop : INativeMethods, IActiveWindowListener, IClipboardWrapper, IKeyboardSendKeys
    {
        private static readonly string[] UnicodeTextFormats = { "UnicodeText" };
        private readonly object gate = new object();
        private readonly Dictionary<IntPtr, Window> windows = new Dictionary<IntPtr, Window>();
        private readonly HashSet<IntPtr> clipboardListeners = new HashSet<IntPtr>();
        private readonly Dictionary<IntPtr, Action<int>> hooks = new Dictionary<IntPtr, Action<int>>();
        private readonly List<Action<KeyPress>> keyboardHooks = new List<Action<KeyPress>>();
        private int lastHandle;
        private Window front;
        private string clipboardText;
        private int clipboardSequenceNumber;

        public IntPtr ActiveWindowHandle => this.front?.Handle ?? IntPtr.Zero;

        public int ClipboardListenerCount { get { lock (this.gate) { return this.clipboardListeners.Count; } } }

        public int HookCount { get { lock (this.gate) { return this.hooks.Count; } } }

        public int KeyboardHookCount { get { lock (this.gate) { return this.keyboardHooks.Count; } } }

        /// <summary>
        /// Opens a window of the given process with the given text and brings it to the front.
        /// </summary>
        public Window OpenWindow(int processId, string text)
        {
            lock (this.gate)
            {
                var window = new Window(this.NewHandle(), processId, text);
                this.windows.Add(window.Handle, window);
                this.front = window;
                return window;
            }
        }

        public IntPtr NewHandle()
        {
            lock (this.gate)
            {
                return new IntPtr(++this.lastHandle);
            }
        }

        public uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId)
        {
            lock (this.gate)
            {
                // Each window runs on a thread numbered as its handle.
                var found = this.windows.TryGetValue(hWnd, out var window);
                processId = found ? (uint)window.ProcessId : 0;
                return found ? (uint)hWnd.ToInt64() : 0;
            }
        }

        public int GetClipboardSequenceNumber()
        {
            lock (this.gate)
            {
                return this.clipboardSequenceNumber;
            }
        }

        public ClipboardUnicodeContent? GetContentAsUnicodeText()
        {
            lock (this.gate)
            {
                return this.clipboardText == null ? null : new ClipboardUnicodeContent(this.clipboardText, UnicodeTextFormats);
            }
        }

        public void SetContentAsUnicodeText(string text)
        {
            this.WriteClipboard(text, Environment.ProcessId);
        }

        public bool AddClipboardFormatListener(IntPtr hwnd)
        {
            lock (this.gate)
            {
                return this.clipboardListeners.Add(hwnd);
            }
        }

        public bool RemoveClipboardFormatListener(IntPtr hwnd)
        {
            lock (this.gate)
            {
                return this.clipboardListeners.Remove(hwnd);
            }
        }

        public void AddHook(IntPtr hwnd, Action<int> hook)
        {
            lock (this.gate)
            {
                this.hooks[hwnd] = hook;
            }
        }

        public void RemoveHook(IntPtr hwnd)
        {
            lock (this.gate)
            {
                this.hooks.Remove(hwnd);
            }
        }

        /// <summary>
        /// Only Ctrl+Insert is known: the window in front copies its selection, if it has one.
        /// </summary>
        public void SendKeys(string keys)
        {
            if (keys != "^{INS}")
            {
                throw new NotSupportedException(keys);
            }

            var window = this.front;
            if (window != null && window.SelectedText.Length > 0)
            {
                this.WriteClipboard(window.SelectedText, window.ProcessId);
            }
        }

        /// <summary>
        /// The window in front replaces its selection with the clipboard's text.
        /// </summary>
        public void SendPasteKey()
        {
            var text = this.GetContentAsUnicodeText()?.UnicodeText;
            if (this.front != null && text != null)
            {
                this.front.ReplaceSelection(text);
            }
        }

        public void PressDefaultShortcut() => this.Press(new KeyPress(null, false));

        public void PressKey(Key key, bool withModifier = false) => this.Press(new KeyPress(key, withModifier));

        public IDisposable HookKeyboard(Action<KeyPress> hook)
        {
            lock (this.gate)
            {
                this.keyboardHooks.Add(hook);
            }

            return Disposable.Create(() =>
            {
                lock (this.gate)
                {
                    this.keyboardHooks.Remove(hook);
                }
            });
        }

        private void Press(KeyPress press)
        {
            Action<KeyPress>[] current;
            lock (this.gate)
            {
                current = this.keyboardHooks.ToArray();
            }

            foreach (var hook in current)
            {
                hook(press);
            }
        }

        /// <summary>
        /// Each change raises the sequence number and calls the hook of every listening handle that
        /// has one, with the id of the writing process.
        /// </summary>
        private void WriteClipboard(string text, int writerProcessId)
        {
            Action<int>[] notified;
            lock (this.gate)
            {
                this.clipboardText = text;
                this.clipboardSequenceNumber++;
                notified = this.clipboardListeners
                    .Where(this.hooks.ContainsKey)
                    .Select(handle => this.hooks[handle])
                    .ToArray();
            }

            foreach (var hook in notified)
            {
                hook(writerProcessId);
            }
        }
    }
}
