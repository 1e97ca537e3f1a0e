// App (TorvaTor) catches DllVerifyException and writes through CertLogger.IsWrite / CertLogger._pidStr,
// which stay internal here.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TorvaTor")]
// The tests flush a scan's write queue (DbConfig.FlushWriteQueue) as UserData.FlushQueues does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Diag.Tests")]
