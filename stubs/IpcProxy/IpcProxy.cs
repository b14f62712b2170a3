// Plain stand-in for the wrapper of the native ipc.dll (external\x64|x86\ipc.dll), the shared-memory
// channel between the program and its integration modules. The native library and the module hosts
// can't be had here: the channel opens only when the library file is present, and then carries no
// messages, so the readers start, poll and stop as they would with an idle module.
using System;
using System.IO;

namespace ActionFiltering
{
    public sealed class IpcProxy : IDisposable
    {
        private readonly string _name;
        private readonly string _libraryPath;
        private bool _isOpen;

        public IpcProxy(string name, string libraryPath)
        {
            _name = name;
            _libraryPath = libraryPath;
        }

        public IpcProxy Open()
        {
            if (!File.Exists(_libraryPath))
                throw new FileNotFoundException($"ipc library for channel {_name} not found", _libraryPath);

            _isOpen = true;
            return this;
        }

        /// <summary>
        /// The next JSON message of the channel, or null when none is waiting.
        /// </summary>
        public string Read()
        {
            ThrowIfClosed();
            return null;
        }

        /// <summary>
        /// The length of the next raw buffer of the channel, or 0 when none is waiting.
        /// </summary>
        public int ReadBuffer(out byte[] buffer)
        {
            ThrowIfClosed();
            buffer = null;
            return 0;
        }

        public void Close()
        {
            _isOpen = false;
        }

        public void Dispose()
        {
            Close();
        }

        private void ThrowIfClosed()
        {
            if (!_isOpen)
                throw new InvalidOperationException($"ipc channel {_name} is not open");
        }
    }
}
