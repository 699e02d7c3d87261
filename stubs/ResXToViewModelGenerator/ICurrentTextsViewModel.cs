// Stands in for the code that the MrMeeseeks.ResXToViewModelGenerator source generator writes from
// the Texts resx files; that NuGet package is not served here.
using System.Collections.Generic;
using System.ComponentModel;

namespace MrMeeseeks.ResXToViewModelGenerator
{
    /// <summary>
    /// The texts of the current option, and the options that can be switched to.
    /// </summary>
    public interface ICurrentTextsViewModel : INotifyPropertyChanged
    {
        Texts CurrentTexts { get; }
        IReadOnlyList<TextsOption> AvailableOptions { get; }
        TextsOption CurrentOption { get; set; }
    }
}
