/*
 * Holds an editable copy of the proxy settings. The copy is loaded from IUserProxyHandling and
 * written back only when WriteIntoUserPreferences is called. Any property change marks the copy as
 * changed, and changing the scheme index resets the port to that scheme's default.
 */
using DeepL.Models.OptionsHandling;
using DeepL.ViewModels.Helper;
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using DeepL.Utilities.Extensions;

namespace DeepL.ViewModels.UserSettings
{
    public class ProxySettingsViewModel : ViewModelBase
    {
        private readonly IUserProxyHandling proxyHandling;
        private string host = string.Empty;

        private bool useProxy;
        private int port;
        private int proxyProtocolSchemeIndex;

        private bool hasChanged;

        public bool UseProxy
        {
            get => useProxy;
            set => SetAndRaisePropertyChanged(ref useProxy, value);
        }

        public int ProxyProtocolSchemeIndex
        {
            get => proxyProtocolSchemeIndex;
            set => SetAndRaisePropertyChanged(ref proxyProtocolSchemeIndex, value);
        }

        public string Host
        {
            get => host;
            set => SetAndRaisePropertyChanged(ref host, value);
        }

        public int Port
        {
            get => port;
            set => SetAndRaisePropertyChanged(ref port, value);
        }

        /// <summary>
        /// Only ever set to true in this class. Nothing here sets it back to false.
        /// </summary>
        public bool HasChanged
        {
            get => hasChanged;
            private set => SetAndRaisePropertyChanged(ref hasChanged, value);
        }

        public ProxySettingsViewModel(IUserProxyHandling proxyHandling)
        {
            this.proxyHandling = proxyHandling;
            ReadFromUserPreferences();
            // The handler is attached after the first read, so loading in the constructor neither
            // marks the copy as changed nor resets the port. Later calls to
            // ReadFromUserPreferences do both.
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Setting HasChanged raises PropertyChanged itself, which brings control back into this
        /// handler.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasChanged = true;
            if (e.PropertyName == nameof(ProxyProtocolSchemeIndex))
            {
                UpdatePort();
            }
        }

        private void UpdatePort()
        {
            // The index is cast to the enum: Http gives 80, Https gives 443, and any other value,
            // including one outside the enum, gives 0.
            switch ((ProxyProtocolScheme) ProxyProtocolSchemeIndex)
            {
                case ProxyProtocolScheme.Http:
                    Port = 80;
                    break;
                case ProxyProtocolScheme.Https:
                    Port = 443;
                    break;
                default:
                    Port = 0;
                    break;
            }
        }

        public void ReadFromUserPreferences()
        {
            UseProxy = proxyHandling.UseProxy;
            Host = proxyHandling.Host;
            // The scheme is read before the port; when this runs after construction it triggers
            // UpdatePort, and the stored port then replaces that scheme default.
            ProxyProtocolSchemeIndex = (int)proxyHandling.ProtocolScheme;
            Port = proxyHandling.Port;
        }

        public void WriteIntoUserPreferences()
        {
            proxyHandling.UseProxy = UseProxy;
            proxyHandling.Host = CleanHost(Host);
            proxyHandling.Port = Port;
            proxyHandling.ProtocolScheme = (ProxyProtocolScheme) ProxyProtocolSchemeIndex;
        }

        private static readonly string[] hostCleanups = new[] { "http://", "https://" };

        [Pure]
        private string CleanHost(string hostName)
        {
            // A null or empty host is returned unchanged. A host made only of spaces becomes an
            // empty string after trimming.
            if (string.IsNullOrEmpty(hostName))
            {
                return hostName;
            }

            hostName = host.Trim();
            foreach (var cleanup in hostCleanups)
            {
                if (hostName.StartsWith(cleanup))
                {
                    hostName = hostName.Substring(cleanup.Length);
                }
            }

            return hostName;
        }

        public void RestoreDefaultSettings()
        {
            // Nothing is reset while the proxy is off, so the host, port and scheme keep their
            // values. Because the index is set after Port, a real index change lets UpdatePort
            // replace that 0 with the default port for scheme value 0.
            if (UseProxy)
            {
                UseProxy = false;
                Host = string.Empty;
                Port = 0;
                ProxyProtocolSchemeIndex = 0;
                HasChanged = true;
            }
        }
    }
}
