// Some files of part 001 call the System extension methods (TrimAllWhitespace …) without a
// "using System;" of their own; the project keeps ImplicitUsings off.
global using System;
