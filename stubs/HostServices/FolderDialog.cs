// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using DeepL.ViewModels.Dialogs.Display;

namespace HostServices
{
    /// <summary>
    /// Returns the folder that the user is set to pick; null stands for a cancelled dialog.
    /// </summary>
    public sealed class FolderDialog : IDisplayWritableFolderDialog
    {
        public string FolderToPick { get; set; }

        public string Show(IDisplayWritableFolderDialog.AskFirst askFirst, string initialFolder) => FolderToPick;
    }
}
