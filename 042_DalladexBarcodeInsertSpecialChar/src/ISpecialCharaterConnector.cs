/*
 * COM-visible interface whose one method shows the special character dialog and returns a string.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Barcode.InsertSpecialCharacter
{
    [ 
      Guid("4C1C7923-ACDD-4200-9B83-1412C6278C65"),
      ComVisible(true)
    ]
    public interface ISpecialCharaterConnector
    {
        string ShowSpecialCharacterDialog();
    }
}
