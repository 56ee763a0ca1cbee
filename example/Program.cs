// Joins the library's classes as the desktop app would, on the stand-in desktop of stubs/.
// Arguments: the text selected in another process's window in front, and the text to put back.
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using DeepL.ViewModels.Clipboard;
using Stubs;

var desktop = new Desktop();
var window = desktop.OpenWindow(Environment.ProcessId + 1, args[0]);
window.Select(args[0]);

var configuration = new FetchShortcutTextConfiguration();
var logger = new ConsoleLogger();
using var compositeDisposable = new CompositeDisposable();
var listener = new TranslatorShortcutListener(
    new TrackShortcutFactory(desktop),
    trigger => new FetchShortcutText(
        trigger, configuration, desktop, desktop, desktop, desktop, logger,
        onClipboardChanged => new HwndSourceWrapper(desktop, onClipboardChanged)),
    new UserPreferences(),
    new ShortcutStatus(),
    compositeDisposable);
var clipboard = new ClipboardNative(desktop, new RetryClipboardWriter(desktop));

var capture = listener.ObserveClipboardTexts.FirstAsync().ToTask();
desktop.PressDefaultShortcut();
if (capture.Wait(configuration.TimeoutDurationForClipboardListening))
{
    Console.WriteLine($"Captured \"{capture.Result.Text}\" from process {capture.Result.SourceProcessId}");
}
else
{
    Console.WriteLine($"Nothing was captured within {configuration.TimeoutDurationForClipboardListening.TotalSeconds} s");
}

clipboard.Copy(args[1]);
clipboard.Paste();
Console.WriteLine($"Window of process {window.ProcessId} now reads \"{window.Text}\"");
