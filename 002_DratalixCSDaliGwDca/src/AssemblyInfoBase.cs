namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Base of the assembly's constant holder AssemblyInfo.
   /// </summary>
   internal abstract class AssemblyInfoBase {
   }
}
