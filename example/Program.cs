// Plays the host of the settings screen: creates the host's stand-ins and the composition, then uses
// each setting once as the settings window would, printing what the view models give back.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using DeepL.Utilities;
using DeepL.Utilities.Native;
using DeepL.ViewModels.Dialogs.Display;
using DeepL.ViewModels.UserSettings;
using HostServices;

// What the client had stored before: English as the one OCR language.
var store = new PreferencesStore { ScreenCaptureLanguages = new[] { CultureInfo.GetCultureInfo("en") } };
// Each of these stubs keeps its state in memory, so the prints below can read back what the view
// models wrote into them.
var shortcutStatus = new ShortcutStatusChanger();
var autoRun = new AutoRunRepository();
// One MessageBox serves as both the dialog and the button factory, so the buttons it is handed are
// its own Button records, which ShowDialog matches against ButtonToPress.
var messageBox = new MessageBox();
var folderDialog = new FolderDialog();
var events = new EventPublisher();
// Switched on so that the PDF settings view model, which receives this object, has its options to
// show.
var dna3009 = new Dna3009 { ShowPdfTranslationOptions = true };
// One holder is passed both as the current culture and as its setter, so a culture the language
// setting applies is the one the OCR view model reads.
var currentCulture = new CurrentCultureHolder();
// The store fills all five storage parameters (preferences, proxy, developer read and write,
// exclusions); using var disposes the composition and its view models when the program ends.
using var composition = new UserSettingsComposition(store, store, store, store, store, shortcutStatus, autoRun, new MainThread(),
    messageBox, messageBox, folderDialog, events, new Cultures(), new SupportedOcrLanguages(), currentCulture,
    currentCulture, dna3009, new UsKeyboardLayout());
var settings = composition.SettingsViewModel;
var language = settings.CultureInfoSettingsViewModel;
var shortcuts = composition.ShortcutSettingsViewModel;
var docTrans = composition.DocTransSettingsViewModel;
var pdf = composition.PdfSettingsViewModel;
var proxy = settings.ProxySettingsViewModel;

// Reports the window as visible before anything else is used, as the settings window would on
// opening.
settings.OnIsVisibleChanged.Execute(true);
settings.SendViewOpenedStatistic();
// Last throws on an empty list, so this print relies on the call above having published.
Console.WriteLine($"Shown: published {events.Published.Last()}");

// Picks the first offered culture; the print then sets the pick beside what was applied and what
// reached the store's Culture.
language.UserSelectedCultureInfo = language.AvailableCultureInfosForUserSelection[0];
Console.WriteLine($"Language: picked '{language.UserSelectedCultureInfo}', applied '{language.ResultingCultureInfo}', stored '{store.Culture}'");
language.SelectOperatingSystemCultureInfo();
Console.WriteLine($"Language: operating system '{language.OperatingSystemCultureInfo}', applied '{language.ResultingCultureInfo}'");

// K goes to the standard hotkey first and then to Quicky, so the second print shows how a key
// already taken is handled.
shortcuts.SetCustomHotkey(Key.K);
Console.WriteLine($"Hotkey: {shortcuts.ShortcutActivationState} {shortcuts.ShortcutText}, stored {store.CustomShortcutKey}");
shortcuts.SetQuickyHotkey(Key.K);
Console.WriteLine($"Quicky on K: key {shortcuts.QuickyText}, switching on refused: on {shortcuts.QuickyActivationState}, conflict {shortcuts.QuickyShortcutConflict.Flag}");
shortcuts.SetScreenCaptureHotkey(Key.D5);
Console.WriteLine($"Capture: {shortcuts.ScreenCaptureText}, on {shortcuts.ScreenCaptureActivationState}");
// Deactivate and then ActivateShownState switch the standard hotkey off and back on, with each
// state printed.
shortcuts.Deactivate();
Console.WriteLine($"Hotkey off: {shortcuts.ShortcutActivationState}");
shortcuts.ActivateShownState();
Console.WriteLine($"Hotkey on again: {shortcuts.ShortcutActivationState}");

// The selected-folder option is chosen before the dialog runs; the first run picks a folder, and
// the second, with null, acts as a cancelled dialog.
docTrans.IsSelectedFolder = true;
folderDialog.FolderToPick = "/tmp/translations";
docTrans.SelectFolderCommand.Execute(null);
// The FolderDialog stub now returns null, which the dialog contract counts as cancelled; the print
// checks that the earlier folder is still there.
folderDialog.FolderToPick = null;
docTrans.SelectFolderCommand.Execute(null);
Console.WriteLine($"Document folder: {store.DocTransSaveFolderStrategy} '{docTrans.SelectedFolder}' (kept after a cancel)");

pdf.IsOcr = true;
Console.WriteLine($"PDF: shown {pdf.IsAvailable}, stored {store.PdfTranslateStrategy}");

// A row whose checkbox is disabled is left alone, as in the view.
foreach (var row in composition.OcrSettingsViewModel.OcrLanguages.Where(row => row.IsAvailable))
{
    // Flips each enabled row; the store began with English only, so the stored list shows what the
    // toggles added or removed.
    row.IsSelected = !row.IsSelected;
}
Console.WriteLine($"OCR: {string.Join(", ", composition.OcrSettingsViewModel.OcrLanguages.Select(row => $"{row.DisplayName} {row.IsSelected}/{row.IsAvailable}"))}; stored {string.Join(" ", store.ScreenCaptureLanguages)}");

// Switches the proxy on, picks the second scheme and enters a host with surrounding spaces; the
// stored values are printed only after SaveSettings.
proxy.UseProxy = true;
proxy.ProxyProtocolSchemeIndex = 1;
proxy.Host = " https://proxy.example ";
Console.WriteLine($"Proxy: port {proxy.Port}, changed {proxy.HasChanged}");
settings.SaveSettings();
Console.WriteLine($"Proxy saved: {store.UseProxy} {store.ProtocolScheme} '{store.Host}' {store.Port}");

settings.OpenBlacklistPopupCommand.Execute(null);
// Waits a second so that work the command queues on the main scheduler, an event-loop thread here,
// can finish before CurrentProcesses is read.
Thread.Sleep(1000);
// With no running windowed application found, this program's own process is used; ProcessInfo
// compares by name, so the add and remove below match by that name.
var application = settings.CurrentProcesses.FirstOrDefault() ?? new ProcessInfo(Environment.ProcessId);
Console.WriteLine($"Running windowed applications: {settings.CurrentProcesses.Count}; excluding '{application.DisplayName}'");
settings.AddSelectedProcessToBlacklist.Execute(application);
Console.WriteLine($"Excluded: {settings.Blacklist.Count}, stored {store.ProcessBlacklist.Count()}, published {events.Published.Last()}");
settings.RemoveProcessFromBlacklist.Execute(application);
Console.WriteLine($"Let back: {settings.Blacklist.Count}, stored {store.ProcessBlacklist.Count()}, published {events.Published.Last()}");

// The AutoRunRepository stub turns busy on and back off inside the setter, so busy prints false
// right after.
settings.IsAutorunEnabled = false;
Console.WriteLine($"Start at login: {settings.IsAutorunEnabled}, busy {settings.IsAutorunEnabledBusy}");

// Revert runs first with No pressed and then with Yes; the prints show what each answer left in
// place.
messageBox.ButtonToPress = MessageBoxAnswer.No;
settings.RevertSettingsCommand.Execute(null);
// Shown.Last gives the text of the question just asked.
Console.WriteLine($"Revert, No: asked '{messageBox.Shown.Last().Text}', start at login {autoRun.IsAutorunEnabled}");
messageBox.ButtonToPress = MessageBoxAnswer.Yes;
settings.RevertSettingsCommand.Execute(null);
Console.WriteLine($"Revert, Yes: start at login {autoRun.IsAutorunEnabled}, hotkey {shortcuts.ShortcutActivationState} {store.CustomShortcutKey}, " +
    $"Quicky {shortcuts.QuickyText} {shortcuts.QuickyActivationState}, capture {shortcuts.ScreenCaptureText} {shortcuts.ScreenCaptureActivationState}, " +
    $"folder '{docTrans.SelectedFolder}' {store.DocTransSaveFolderStrategy}, proxy {proxy.UseProxy} {proxy.Port}, " +
    $"OCR {string.Join(" ", store.ScreenCaptureLanguages)}, PDF {store.PdfTranslateStrategy}");
