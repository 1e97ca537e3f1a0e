/*
 * View model for the management client's logging settings, where every property raises change
 * notifications through ReactiveUI. The constructor subscribes so that IsClientEnabled always
 * follows IsClientLogging. InitForUi fills in defaults and returns the same instance for chaining,
 * and Clone produces an independent copy for a dialog to edit.
 */
using System;
using System.Reactive.Disposables;
using DynamicData.Binding;
using ReactiveUI;

namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
    public class ClientManagementUi : ReactiveObject
    {
        private const string ProdLoggingName = "ManagementClient";

        private bool _isClientLogging;
        private bool _isClientEnabled;
        private int _clientDebugLevelIndex;
        private int _clientLogLevelIndex;
        /// <summary>
        /// Client log size in kilobytes; InitForUi sets 50000.
        /// </summary>
        private uint? _clientLogFileSizeKb;

        private bool _isClientSylinkVisible;
        private bool _isClientSylinkLogging;

        private bool _isClientComLogging;
        private int _clientComLogLevelIndex;
        /// <summary>
        /// Com log size in megabytes, unlike the client size in kilobytes; InitForUi sets 250.
        /// </summary>
        private uint? _clientComLogFileSizeMb;

        private bool _isClientTseLogging;
        private bool _isClientEapLogging;

        private bool _isAgentLogging;
        private int _agentLogLevelIndex;
        private bool _isAgentLogLevelReadOnly;
        private string _agentLogLevel;

        private bool _isNtrLogging;
        private bool _isNtrLoggingEnabled;

        /// <summary>
        /// Every setter uses RaiseAndSetIfChanged, so a notification fires only when the new value
        /// differs from the old one.
        /// </summary>
        public bool IsClientLogging
        {
            get => _isClientLogging;
            set => this.RaiseAndSetIfChanged(ref _isClientLogging, value);
        }

        /// <summary>
        /// Driven by IsClientLogging through the constructor's subscription, so each change to
        /// IsClientLogging overwrites whatever was set here.
        /// </summary>
        public bool IsClientEnabled
        {
            get => _isClientEnabled;
            set => this.RaiseAndSetIfChanged(ref _isClientEnabled, value);
        }

        public int ClientDebugLevelIndex
        {
            get => _clientDebugLevelIndex;
            set => this.RaiseAndSetIfChanged(ref _clientDebugLevelIndex, value);
        }

        public int ClientLogLevelIndex
        {
            get => _clientLogLevelIndex;
            set => this.RaiseAndSetIfChanged(ref _clientLogLevelIndex, value);
        }

        public uint? ClientLogFileSizeKb
        {
            get => _clientLogFileSizeKb;
            set => this.RaiseAndSetIfChanged(ref _clientLogFileSizeKb, value);
        }

        public bool IsClientSylinkVisible
        {
            get => _isClientSylinkVisible;
            set => this.RaiseAndSetIfChanged(ref _isClientSylinkVisible, value);
        }

        public bool IsClientSylinkLogging
        {
            get => _isClientSylinkLogging;
            set => this.RaiseAndSetIfChanged(ref _isClientSylinkLogging, value);
        }

        public bool IsClientComLogging
        {
            get => _isClientComLogging;
            set => this.RaiseAndSetIfChanged(ref _isClientComLogging, value);
        }

        public int ClientComLogLevelIndex
        {
            get => _clientComLogLevelIndex;
            set => this.RaiseAndSetIfChanged(ref _clientComLogLevelIndex, value);
        }

        public uint? ClientComLogFileSizeMb
        {
            get => _clientComLogFileSizeMb;
            set => this.RaiseAndSetIfChanged(ref _clientComLogFileSizeMb, value);
        }

        public bool IsClientTseLogging
        {
            get => _isClientTseLogging;
            set => this.RaiseAndSetIfChanged(ref _isClientTseLogging, value);
        }

        public bool IsClientEapLogging
        {
            get => _isClientEapLogging;
            set => this.RaiseAndSetIfChanged(ref _isClientEapLogging, value);
        }

        public bool IsAgentLogging
        {
            get => _isAgentLogging;
            set => this.RaiseAndSetIfChanged(ref _isAgentLogging, value);
        }

        public int AgentLogLevelIndex
        {
            get => _agentLogLevelIndex;
            set => this.RaiseAndSetIfChanged(ref _agentLogLevelIndex, value);
        }

        /// <summary>
        /// Paired with AgentLogLevel: InitForUi makes the level read-only and gives it a fixed
        /// text.
        /// </summary>
        public bool IsAgentLogLevelReadOnly
        {
            get => _isAgentLogLevelReadOnly;
            set => this.RaiseAndSetIfChanged(ref _isAgentLogLevelReadOnly, value);
        }

        public string AgentLogLevel
        {
            get => _agentLogLevel;
            set => this.RaiseAndSetIfChanged(ref _agentLogLevel, value);
        }

        public bool IsNtrLogging
        {
            get => _isNtrLogging;
            set => this.RaiseAndSetIfChanged(ref _isNtrLogging, value);
        }

        public bool IsNtrLoggingEnabled
        {
            get => _isNtrLoggingEnabled;
            set => this.RaiseAndSetIfChanged(ref _isNtrLoggingEnabled, value);
        }

        public ClientManagementUi()
        {
            // Copies IsClientLogging into IsClientEnabled on every change, including the
            // assignments made by InitForUi and by Clone's initializer.
            this.WhenPropertyChanged(p => p.IsClientLogging).Subscribe(_ =>
            {
                IsClientEnabled = IsClientLogging;
            });
        }

        /// <summary>
        /// Sets each setting to its default and returns this instance, so it can be chained after
        /// the constructor as DebugUiState.Init does.
        /// </summary>
        public ClientManagementUi InitForUi()
        {
            IsClientLogging = true;
            IsClientEnabled = true;
            ClientDebugLevelIndex = 0;
            ClientLogLevelIndex = 0;
            ClientLogFileSizeKb = 50000;
            IsClientSylinkVisible = false;
            IsClientSylinkLogging = true;
            IsClientComLogging = true;
            ClientComLogLevelIndex = 0;
            ClientComLogFileSizeMb = 250;
            IsClientTseLogging = true;
            IsClientEapLogging = false;
            IsAgentLogging = true;
            AgentLogLevelIndex = 0;
            IsAgentLogLevelReadOnly = true;
            AgentLogLevel = "L X ALL";

            IsNtrLogging = false;
            IsNtrLoggingEnabled = false;
            return this;
        }

        /// <summary>
        /// Copies the settings into a new instance. IsClientEnabled is not assigned here; it takes
        /// IsClientLogging's value through the new instance's subscription. AgentLogLevel must not
        /// be null, since string.Copy throws on null; InitForUi always sets it.
        /// </summary>
        public ClientManagementUi Clone()
        {
            return new ClientManagementUi
            {
                IsClientLogging = IsClientLogging,
                ClientDebugLevelIndex = ClientDebugLevelIndex,
                ClientLogLevelIndex = ClientLogLevelIndex,
                ClientLogFileSizeKb = ClientLogFileSizeKb,

                IsClientSylinkVisible = IsClientSylinkVisible,
                IsClientSylinkLogging = IsClientSylinkLogging,

                IsClientComLogging = IsClientComLogging,
                ClientComLogLevelIndex = ClientComLogLevelIndex,
                ClientComLogFileSizeMb = ClientComLogFileSizeMb,

                IsClientTseLogging = IsClientTseLogging,
                IsClientEapLogging = IsClientEapLogging,

                IsAgentLogging = IsAgentLogging,
                AgentLogLevelIndex = AgentLogLevelIndex,
                IsAgentLogLevelReadOnly = IsAgentLogLevelReadOnly,
                AgentLogLevel = string.Copy(AgentLogLevel),

                IsNtrLogging = IsNtrLogging,
                IsNtrLoggingEnabled = IsNtrLoggingEnabled
            };
        }
    }
}
