using System;

namespace HandyModule
{
    /// <summary>
    /// Scope around a call that hands control to the user or another program (a message box, a
    /// started process). With print, its start and end are written to the shared log.
    /// </summary>
    public sealed class NoVirusScanner : IDisposable
    {
        private readonly bool print;

        public NoVirusScanner(bool print = true)
        {
            this.print = print;
            if (print && Logger.Logging)
            {
                Logger.Instance.Log("NoVirusScanner begin");
            }
        }

        public void Dispose()
        {
            if (print && Logger.Logging)
            {
                Logger.Instance.Log("NoVirusScanner end");
            }
        }
    }
}
