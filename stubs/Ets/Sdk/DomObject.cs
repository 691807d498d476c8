// Stand-in for ETS's SDK (Knx.Ets.Sdk): base of the objects of the project model.
namespace Knx.Ets.Sdk
{
   /// <summary>
   /// An object of the project model, known by its id.
   /// </summary>
   public abstract class DomObject
   {
      protected DomObject(string _sId)
      {
         Id = _sId;
      }

      public string Id { get; }
   }
}
