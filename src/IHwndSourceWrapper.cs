/*
 * Abstracts a window handle whose message hook can be added and removed.
 */
using System;

namespace DeepL.ViewModels.Clipboard
{
    public interface IHwndSourceWrapper
    {
        bool IsSet { get; }

        IntPtr Handle { get; }

        void SetToNull();

        void SetToEmpty();

        void AddHook();

        void RemoveHook();
    }
}
