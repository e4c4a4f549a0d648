/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace Dalladex.Database
{
    public class ModelBase
    {
        public ModelBase()
        {
        }
    }
}
