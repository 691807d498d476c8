// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Sdk.AddIns.AddInViews): the
// initialization context as the plug-in reaches it, adapted from the SDK's context.
using System;
using Dratalix.Knx.Ets.Sdk.Project;
using EtsAddInViews = Knx.Ets.Sdk.AddIns.AddInViews;

namespace Dratalix.Knx.Ets.Sdk.AddIns.AddInViews
{
   public interface IInitializationContext
   {
      IProject Project { get; }
   }

   public sealed class InitializationContextAdapter : IInitializationContext
   {
      public InitializationContextAdapter(EtsAddInViews.IInitializationContext _initializationContext)
      {
         if (_initializationContext == null)
            throw new ArgumentNullException(nameof(_initializationContext));

         Project = new ProjectAdapter(_initializationContext.Project, _initializationContext.AddInId);
      }

      public IProject Project { get; }
   }
}
