using System;
using System.Reactive.Disposables;

namespace DeepL.Utilities.Extensions
{
    /// <summary>
    /// Ties a disposable to a composite, so that it is disposed together with it.
    /// </summary>
    public static class DisposableExtensions
    {
        public static T DisposeLaterBy<T>(this T disposable, CompositeDisposable compositeDisposable)
            where T : IDisposable
        {
            compositeDisposable.Add(disposable);
            return disposable;
        }
    }
}
