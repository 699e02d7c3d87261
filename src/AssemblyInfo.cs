using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("TestUtilities")]
[assembly: InternalsVisibleTo("EdgeModelManagerApp")]
[assembly: InternalsVisibleTo("TextsUpdater")]

namespace DeepL.ViewModels.UserSettings
{
    internal class AssemblyInfo
    {
    }
}
