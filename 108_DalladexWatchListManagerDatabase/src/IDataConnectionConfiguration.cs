/*
 * Contract for reading and saving the selected source and the selected provider as strings.
 */
namespace Dalladex.WatchListManager.Database
{
    public interface IDataConnectionConfiguration
    {
        string GetSelectedSource();
        void SaveSelectedSource(string provider);
        string GetSelectedProvider();
        void SaveSelectedProvider(string provider);
    }
}
