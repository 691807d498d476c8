namespace Dratalix.CS.DaliGwDca
{
    internal class AssemblyInfo : AssemblyInfoBase
    {
        internal const string AssemblyTitle = "Selsatia.CS.DaliGwDca";
        internal const string AssemblyCompany = "SELSATIA Talrator";
        internal const string AssemblyProduct = "DALI Gateway Colour DCA";
        internal const string AssemblyCopyright = "Copyright © 2023-2024 SELSATIA Talrator";
        internal const string AppId = "M0008-A01A2";
        internal const string AssemblyVersion = "2.0.0.1471";
    }
}
