/*
 * Abstract base for commands; each subclass supplies its own display name.
 */
namespace Dalladex.Encoder.ActiveDirectoryCertificateServices
{
    public abstract class AdcsCommand
    {
        public abstract string GetCommandName();
    }
}
