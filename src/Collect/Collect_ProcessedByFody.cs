using System.Reflection;

/*
General Information about an assembly is controlled through the following 
set of attributes. Change these attribute values to modify the information
associated with an assembly.
*/
[assembly: AssemblyTitle("Collect")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Alvovio")]
[assembly: AssemblyProduct("Collect")]
[assembly: AssemblyCopyright("Copyright © Alvovio 2016")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
/// <summary>
/// Marker class recording the weaver and Realm assembly versions this assembly was built against.
/// </summary>
class Collect_ProcessedByFody
{
    internal const string FodyVersion = "6.8.2.0";
    internal const string Realm = "12.4.1.0";
}
