/*
 * Creates shortcut trackers for the default shortcut, a single key, or a single key without
 * modifiers.
 */
using DeepL.Utilities.Native;

namespace DeepL.ViewModels.Clipboard
{
    public interface ITrackShortcutFactory
    {
        ITrackShortcut CreateDefaultTrackShortcut();

        ITrackShortcut CreateSingleKeyTrackShortcut(Key key);

        ITrackShortcut CreateModifierLessSingleKeyTrackShortcut(Key key);
    }
}
