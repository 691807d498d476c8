using System;
using System.Reflection;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
   /// <summary>
   /// Compares the Knx.Ets.Sdk loaded in the running process with the version this plug-in was
   /// built against.
   /// </summary>
   public static class CSVersion
   {
      public static bool CheckEtsSdkVersion(out Version _expectedEtsVersion, out Version _actualEtsVersion)
      {
         bool fRes = true;

         Version expectedVersion = GetAssemblyByName("Knx.Ets.Sdk").GetName().Version;
         Version actualVersion   = GetReferencedAssemblyNameByName("Knx.Ets.Sdk").Version;

         // Only major and minor are compared; the check fails only when the referenced SDK is
         // newer than the loaded one, e.g. built against 5.7 but running 5.6. Build and revision
         // differences are ignored.
         if ((actualVersion.Major > expectedVersion.Major) || ((actualVersion.Major == expectedVersion.Major) && (actualVersion.Minor > expectedVersion.Minor)))
         {
            fRes = false;
         }

         // The out parameters receive the two versions crosswise: _expectedEtsVersion gets the
         // referenced version and _actualEtsVersion gets the loaded one.
         _expectedEtsVersion = actualVersion;
         _actualEtsVersion   = expectedVersion;
         return fRes;
      } // end function CheckEtsSdkVersion


      /// <summary>
      /// Returns null when there is no entry assembly, for example when called from unmanaged code.
      /// </summary>
      public static Version GetEtsVersion()
      {
         Version version = null;

         Assembly asmbly = Assembly.GetEntryAssembly();
         if (asmbly != null)
         {
            version = asmbly.GetName().Version;
         }

         return version;
      }


      /// <summary>
      /// Returns -1 when the version cannot be read, so callers can tell it apart from a real major
      /// number.
      /// </summary>
      public static int GetMajorEtsVersion()
      {
         int nMajor = -1;

         Version version = GetEtsVersion();
         if (version != null)
         {
            nMajor = version.Major;
         }

         return nMajor;
      }


      private static Assembly GetAssemblyByName(string _sAssemblyName)
      {
         // SingleOrDefault throws if more than one loaded assembly has this name, and returns null
         // if none does.
         return (from Assembly assemblyTmp in AppDomain.CurrentDomain.GetAssemblies() where assemblyTmp.GetName().Name == _sAssemblyName select assemblyTmp).SingleOrDefault();
      }


      private static AssemblyName GetReferencedAssemblyNameByName(string _sReferencedAssemblyName)
      {
         // Returns null when the assembly is not referenced, which makes the Version access in
         // CheckEtsSdkVersion throw.
         return (from AssemblyName assemblyNameTmp in Assembly.GetExecutingAssembly().GetReferencedAssemblies() where assemblyNameTmp.Name == _sReferencedAssemblyName select assemblyNameTmp).SingleOrDefault();
      }
   }
}
