// The files of part 008 were written with the SDK's implicit usings; this gives them the same
// namespaces (the project keeps ImplicitUsings off).
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using System.Threading;
global using System.Threading.Tasks;
// Realm's Preserve, not the one MongoDB.Bson also declares, where a file imports both namespaces.
global using PreserveAttribute = Realms.PreserveAttribute;
