// App (TorvaTor) catches DllVerifyException and writes through CertLogger.IsWrite / CertLogger._pidStr,
// which stay internal here.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TorvaTor")]
