// Stand-in for a window of another application on the Windows desktop: its text and selection.
using System;

namespace Stubs
{
    public sealed class Window
    {
        private int selectionStart;
        private int selectionLength;

        internal Window(IntPtr handle, int processId, string text)
        {
            this.Handle = handle;
            this.ProcessId = processId;
            this.Text = text;
        }

        public IntPtr Handle { get; }

        public int ProcessId { get; }

        public string Text { get; private set; }

        public string SelectedText => this.Text.Substring(this.selectionStart, this.selectionLength);

        /// <summary>
        /// Selects the first occurrence of the part; the empty part selects nothing.
        /// </summary>
        public void Select(string part)
        {
            var start = this.Text.IndexOf(part, StringComparison.Ordinal);
            if (start < 0)
            {
                throw new ArgumentException($"\"{part}\" is not in the window's text.", nameof(part));
            }

            this.selectionStart = start;
            this.selectionLength = part.Length;
        }

        internal void ReplaceSelection(string text)
        {
            this.Text = this.Text.Remove(this.selectionStart, this.selectionLength).Insert(this.selectionStart, text);
            this.selectionStart += text.Length;
            this.selectionLength = 0;
        }
    }
}
