/*
 * Sends simulated keystrokes that are given as a key sequence string.
 */
namespace DeepL.ViewModels.Clipboard
{
    public interface IKeyboardSendKeys
    {
        void SendKeys(string keys);
    }
}
