/*
 * Contract with one member, StartProcess, which takes no arguments and returns nothing.
 */
namespace Dalladex.Desktop.Common.Views
{
    public interface IStatusWindowController
    {
        void StartProcess();
    }
}
