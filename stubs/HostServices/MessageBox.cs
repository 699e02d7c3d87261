// Stands in for the desktop client that hosts the settings screen: a plain in-memory service.
using System.Collections.Generic;
using System.Linq;
using DeepL.ViewModels.Dialogs.Display;

namespace HostServices
{
    /// <summary>
    /// Keeps each title and text it shows, and presses the button that the user is set to press.
    /// </summary>
    public sealed class MessageBox : IDisplayMessageBox, IMessageBoxButtonInfoFactory
    {
        public MessageBoxAnswer ButtonToPress { get; set; } = MessageBoxAnswer.No;
        public List<(string Title, string Text)> Shown { get; } = new List<(string Title, string Text)>();

        public MessageBoxAnswer ShowDialog(string title, string text, IEnumerable<IMessageBoxButtonInfo> buttons)
        {
            Shown.Add((title, text));
            return buttons.Single(button => button.Answer == ButtonToPress).Answer;
        }

        public IMessageBoxButtonInfo CreateYes() => new Button(MessageBoxAnswer.Yes);
        public IMessageBoxButtonInfo CreateNo() => new Button(MessageBoxAnswer.No);

        private sealed record Button(MessageBoxAnswer Answer) : IMessageBoxButtonInfo;
    }
}
