// Stand-in for Prism 4's module interface (Microsoft.Practices.Prism.Modularity), as the setup modules call it.
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A module that the shell loads and then initializes.</summary>
    public interface IModule
    {
        void Initialize();
    }
}
