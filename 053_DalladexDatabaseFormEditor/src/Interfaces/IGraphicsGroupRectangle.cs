/*
 * Extends the rectangle contract with a settable sequence of member boxes.
 */
using System.Collections.Generic;

namespace Dalladex.Database.FormEditor.Interfaces
{
    internal interface IGraphicsGroupRectangle : IGraphicsRectangleBase
    {
        IEnumerable<IBox> GroupObjects { get; set; }
    }
}
