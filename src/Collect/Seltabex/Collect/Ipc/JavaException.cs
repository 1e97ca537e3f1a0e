/*
 * Carries a Java failure reported over IPC as a .NET exception. The constructor takes the remote
 * message as its own and stores the remote stack trace in Data, and ToString prints that trace
 * before the local one.
 */
using Diag.Collect.Ipc.ClientProcess;
using System;
using System.Text;

namespace Diag.Collect.Ipc
{
	[Serializable]
	public sealed class JavaException : Exception
	{
		private const string JavaStacktrace = "JavaStacktrace";

		public JavaException(IpcClientJavaException ipcClientJavaException)
			: base(ipcClientJavaException.Message)
		{
			Data.Add(JavaStacktrace, ipcClientJavaException.Exception);
		}

		public override string ToString()
		{
			var str = new StringBuilder("Remote Java stacktrace:");
			str.AppendLine();
			str.AppendLine(Data[JavaStacktrace].ToString());
			str.AppendLine();
			str.AppendLine(base.ToString());
			return str.ToString();
		}

	}
}
