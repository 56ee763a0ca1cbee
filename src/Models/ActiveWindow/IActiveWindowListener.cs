using System;

namespace DeepL.Models.ActiveWindow
{
    /// <summary>
    /// Gives the handle of the window that is in front.
    /// </summary>
    public interface IActiveWindowListener
    {
        IntPtr ActiveWindowHandle { get; }
    }
}
