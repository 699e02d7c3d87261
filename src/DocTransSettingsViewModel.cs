/*
 * Shows the document-translation save-folder strategy as three mutually exclusive flags plus a
 * folder path. All of them read and write straight through to the user preferences, so this view
 * model keeps no copy of its own. Setting a flag to true stores the matching strategy and raises
 * changes for all three flags. The other two then read false. The folder is chosen through a
 * writable-folder dialog command, and Refresh and RestoreDefaultSettings seed it again.
 */
using DeepL.Models.DocumentTranslation;
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.Helper;
using System;
using DeepL.Utilities.Extensions;

namespace DeepL.ViewModels.UserSettings
{
    internal class DocTransSettingsViewModel : ViewModelBase, IDocTransSettingsViewModel
    {
        private readonly IUserPreferencesHandling userPreferencesHandling;
        private readonly IDisplayWritableFolderDialog displayWritableFolderDialog;

        public bool IsSameAsSourceFolder
        {
            get => userPreferencesHandling.DocTransSaveFolderStrategy == DocTransSaveFolderStrategy.SameAsSource;

            set
            {
                // A false assignment is ignored because exactly one strategy is stored at a time.
                // A flag turns false only when another flag is set and the notification below
                // makes it re-read the preferences.
                if (value)
                {
                    userPreferencesHandling.DocTransSaveFolderStrategy = DocTransSaveFolderStrategy.SameAsSource;
                    RaisePropertyChanges();
                }
            }
        }

        public bool IsSelectedFolder
        {
            get => userPreferencesHandling.DocTransSaveFolderStrategy == DocTransSaveFolderStrategy.Selected;

            set
            {
                if (value)
                {
                    userPreferencesHandling.DocTransSaveFolderStrategy = DocTransSaveFolderStrategy.Selected;
                    RaisePropertyChanges();
                }
            }
        }

        public bool IsAlwaysAskFolder
        {
            get => userPreferencesHandling.DocTransSaveFolderStrategy == DocTransSaveFolderStrategy.Ask;

            set
            {
                if (value)
                {
                    userPreferencesHandling.DocTransSaveFolderStrategy = DocTransSaveFolderStrategy.Ask;
                    RaisePropertyChanges();
                }
            }
        }

        public string SelectedFolder
        {
            get => userPreferencesHandling.DocTransSaveFolder;

            private set
            {
                // Writes and notifies only on a real change.
                if (userPreferencesHandling.DocTransSaveFolder != value)
                {
                    userPreferencesHandling.DocTransSaveFolder = value;
                    RaisePropertyChanged(nameof(SelectedFolder));
                }
            }
        }

        public System.Windows.Input.ICommand SelectFolderCommand { get; }

        public DocTransSettingsViewModel(IUserPreferencesHandling userPreferencesHandling, IDisplayWritableFolderDialog displayWritableFolderDialog)
        {
            this.userPreferencesHandling = userPreferencesHandling;
            this.displayWritableFolderDialog = displayWritableFolderDialog;
            SelectFolderCommand = new SimpleCommand(SelectFolder);
            Refresh();
        }

        private void SelectFolder()
        {
            // The dialog opens at the current save folder. A null or empty result, as from a
            // cancelled dialog, leaves the folder unchanged.
            var folder = displayWritableFolderDialog.Show(IDisplayWritableFolderDialog.AskFirst.No, userPreferencesHandling.DocTransSaveFolder);
            if (!string.IsNullOrEmpty(folder))
            {
                SelectedFolder = folder;
            }
        }

        public void Refresh()
        {
            // Overwrites the save folder with the last selected folder. If that is null or empty,
            // the check below reads it back through the getter and falls back to the user's
            // Documents folder.
            SelectedFolder = userPreferencesHandling.DocTransLastSelectedFolder;

            if (string.IsNullOrEmpty(SelectedFolder))
            {
                SelectedFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            // The strategy may have changed in the preferences without passing through this view
            // model, so the three flags are raised again here.
            RaisePropertyChanges();
        }

        private void RaisePropertyChanges()
        {
            RaisePropertyChanged(nameof(IsSameAsSourceFolder));
            RaisePropertyChanged(nameof(IsSelectedFolder));
            RaisePropertyChanged(nameof(IsAlwaysAskFolder));
        }

        /// <summary>
        /// The defaults are the Documents folder and the SameAsSource strategy.
        /// DocTransLastSelectedFolder is not touched.
        /// </summary>
        public void RestoreDefaultSettings()
        {
            SelectedFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            userPreferencesHandling.DocTransSaveFolderStrategy = DocTransSaveFolderStrategy.SameAsSource;
            RaisePropertyChanges();
        }
    }
}
