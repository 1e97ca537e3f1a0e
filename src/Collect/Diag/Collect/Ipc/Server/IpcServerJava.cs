/*
 * Pairs the server with an IpcFormatterJson and an IpcClientProcessJava, one of each, created with
 * the server and returned by its two overrides.
 */
using DynamicData.Binding;
using Diag.Lib;
using Diag.Collect.Ipc.ClientProcess;

namespace Diag.Collect.Ipc.Server
{
    internal sealed class IpcServerJava : IpcServer<IpcServerJava>
    {
        protected override IpcFormatter IpcFormatter => _IpcJsonFormatter;

        public override IpcClientProcess IpcClientProcess => _IpcClientProcessJava;

        #region Fields

        private readonly IpcFormatterJson _IpcJsonFormatter = new IpcFormatterJson();

        private readonly IpcClientProcessJava _IpcClientProcessJava = new IpcClientProcessJava();

        #endregion
    }
}
