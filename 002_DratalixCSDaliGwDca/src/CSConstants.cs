namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Message formats shared by the managers and caches.
   /// </summary>
   public static class CSConstants {
      /// <summary>{0} = argument name.</summary>
      public const string sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL = "Argument is not valid. ['{0}' must not be 'null']";

      /// <summary>{0} = class name, {1} = method name.</summary>
      public const string sDEBUG_MSG_START = "Function '{0}.{1}(...)' Start";

      /// <summary>{0} = class name, {1} = method name.</summary>
      public const string sDEBUG_MSG_END = "Function '{0}.{1}(...)' End";
   }
}
