// Stand-in for the window source that receives clipboard change messages on the Windows desktop.
using System;
using DeepL.ViewModels.Clipboard;

namespace Stubs
{
    public sealed class HwndSourceWrapper : IHwndSourceWrapper
    {
        private readonly Desktop desktop;
        private readonly Action<int> onClipboardChanged;

        public HwndSourceWrapper(Desktop desktop, Action<int> onClipboardChanged)
        {
            this.desktop = desktop;
            this.onClipboardChanged = onClipboardChanged;
        }

        public bool IsSet => this.Handle != IntPtr.Zero;

        public IntPtr Handle { get; private set; }

        public void SetToNull()
        {
            this.Handle = IntPtr.Zero;
        }

        public void SetToEmpty()
        {
            this.Handle = this.desktop.NewHandle();
        }

        public void AddHook()
        {
            this.desktop.AddHook(this.Handle, this.onClipboardChanged);
        }

        public void RemoveHook()
        {
            this.desktop.RemoveHook(this.Handle);
        }
    }
}
