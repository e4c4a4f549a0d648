/*
 * Declares callback delegate types named by return type and then parameter type. For example,
 * StringIntValueDelegate takes an int and returns a string, and the NoValue forms take no
 * parameter.
 */
namespace SyneRa
{
    public delegate void VoidNoValueDelegate();
    public delegate void VoidBoolValueDelegate(bool value);
    public delegate void VoidIntValueDelegate(int value);
    public delegate int IntNoValueDelegate();
    public delegate int IntBoolValueDelegate(bool value);
    public delegate int IntIntValueDelegate(int value);
    public delegate void VoidStringValueDelegate(string value);
    public delegate string StringNoValueDelegate();
    public delegate string StringBoolValueDelegate(bool value);
    public delegate string StringIntValueDelegate(int value);
    public delegate string StringStringValueDelegate(string value);
    public delegate int IntStringValueDelegate(string value);
}
