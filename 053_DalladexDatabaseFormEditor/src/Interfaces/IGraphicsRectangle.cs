namespace Dalladex.Database.FormEditor.Interfaces
{
    /// <summary>
    /// A plain rectangle shape (a field box or a drawn rectangle), as opposed to a group rectangle.
    /// </summary>
    internal interface IGraphicsRectangle : IGraphicsRectangleBase
    {
    }
}
