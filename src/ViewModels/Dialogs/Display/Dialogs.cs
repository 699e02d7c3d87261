using System.Collections.Generic;

namespace DeepL.ViewModels.Dialogs.Display
{
    public interface IDisplayWritableFolderDialog
    {
        enum AskFirst
        {
            No,
            Yes,
        }

        /// <summary>
        /// Returns the picked folder, or null or empty when the dialog was cancelled.
        /// </summary>
        string Show(AskFirst askFirst, string initialFolder);
    }

    public interface IDisplayMessageBox
    {
        /// <summary>
        /// Returns the answer of the button that was pressed.
        /// </summary>
        MessageBoxAnswer ShowDialog(string title, string text, IEnumerable<IMessageBoxButtonInfo> buttons);
    }

    public interface IMessageBoxButtonInfoFactory
    {
        IMessageBoxButtonInfo CreateYes();
        IMessageBoxButtonInfo CreateNo();
    }

    public interface IMessageBoxButtonInfo
    {
        MessageBoxAnswer Answer { get; }
    }

    public enum MessageBoxAnswer
    {
        Yes,
        No,
    }
}
