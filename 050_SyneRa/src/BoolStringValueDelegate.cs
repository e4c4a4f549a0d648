namespace SyneRa
{
    /// <summary>
    /// Define a delegate of the format bool BoolMethodName(string value).
    /// </summary>
    public delegate bool BoolStringValueDelegate(string value);
}
