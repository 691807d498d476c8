// Stand-in for ETS's SDK (Knx.Ets.Sdk.Project): the named data blocks add-ins keep in a project.
using System.Collections;
using System.Collections.Generic;

namespace Knx.Ets.Sdk.Project
{
   public class AddInData
   {
      public AddInData(string _sAddInId, string _sName, byte[] _baData)
      {
         AddInId = _sAddInId;
         Name = _sName;
         Data = _baData;
      }

      public string AddInId { get; }
      public string Name { get; }
      public byte[] Data { get; }
   }

   public class AddInDataCollection : IEnumerable<AddInData>
   {
      private readonly List<AddInData> m_liEntries = new List<AddInData>();

      public AddInData Add(string _sAddInId, string _sName, byte[] _baData)
      {
         var entry = new AddInData(_sAddInId, _sName, _baData);
         m_liEntries.Add(entry);
         return entry;
      }

      public bool Remove(AddInData _entry)
      {
         return m_liEntries.Remove(_entry);
      }

      public IEnumerator<AddInData> GetEnumerator()
      {
         return m_liEntries.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
