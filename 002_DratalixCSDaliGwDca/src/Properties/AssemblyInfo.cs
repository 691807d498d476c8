using System.Reflection;
using Dratalix.CS.DaliGwDca;

// The assembly's attributes, from the constants of AssemblyInfo; the title is the file description
// that names the plug-in's log, the version the one the welcome and help pages show.
[assembly: AssemblyTitle(AssemblyInfo.AssemblyTitle)]
[assembly: AssemblyCompany(AssemblyInfo.AssemblyCompany)]
[assembly: AssemblyProduct(AssemblyInfo.AssemblyProduct)]
[assembly: AssemblyCopyright(AssemblyInfo.AssemblyCopyright)]
[assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyFileVersion(AssemblyInfo.AssemblyVersion)]
