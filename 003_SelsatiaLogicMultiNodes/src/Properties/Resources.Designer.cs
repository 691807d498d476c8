namespace Selsatia.Logic.MultiNodes.Properties {
    using System.Resources;

    /// <summary>
    /// The port texts of the multi nodes, looked up by key (see MultiBase.Localize).
    /// </summary>
    internal class Resources {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("Selsatia.Logic.MultiNodes.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
