using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DeepL.ViewModels.Clipboard.Test")]
[assembly: InternalsVisibleTo("Clipboard.Example")]

namespace DeepL.ViewModels.Clipboard
{
    internal class AssemblyInfo
    {
    }
}
