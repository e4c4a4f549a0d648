/*
 * Declares an empty public class DllInclude with no members.
 */
namespace Dalladex.Database
{
    public class DllInclude
    {
    }
}
