using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DeepL.ViewModels.Clipboard.Test")]

namespace DeepL.ViewModels.Clipboard
{
    internal class AssemblyInfo
    {
    }
}
