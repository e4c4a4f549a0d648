/*
 * Plain user record implementing IHasId; UserTable extends it with column names and DataRow
 * reading and writing.
 */
using Dalladex.Database;


namespace Dalladex.VeldaVio.Models
{
   public class User : IHasId
   {
      public int? Id { set; get; }

      public string FullName { set; get; }

      public string UserName { set; get; }

      public bool? IsBuiltIn { set; get; }

      public string ExternalUserName { set; get; }

      public byte[] Content { set; get; }

      public string UserPreferences { set; get; }
   }
}
