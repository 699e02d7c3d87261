using System;
using System.Diagnostics;

namespace DeepL.Utilities
{
    /// <summary>
    /// An application found by one of its process ids. Two infos are equal when they name the same
    /// application, so several processes of one application count once.
    /// </summary>
    public sealed class ProcessInfo : IEquatable<ProcessInfo>
    {
        private readonly int processId;

        public ProcessInfo(int processId)
        {
            this.processId = processId;
            DisplayName = Read(process => process.ProcessName);
        }

        /// <summary>
        /// The application's name, or null where no process stands behind the id.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// True while a running process stands behind the id.
        /// </summary>
        public bool IsCurrentProcess => Read(process => !process.HasExited);

        private T Read<T>(Func<Process, T> read)
        {
            try
            {
                using var process = Process.GetProcessById(processId);
                return read(process);
            }
            catch (Exception exception) when (exception is ArgumentException || exception is InvalidOperationException)
            {
                // No process, or one that has already exited, stands behind the id.
                return default;
            }
        }

        public bool Equals(ProcessInfo other) => other is not null && DisplayName == other.DisplayName;

        public override bool Equals(object obj) => Equals(obj as ProcessInfo);

        public override int GetHashCode() => DisplayName?.GetHashCode() ?? 0;
    }
}
