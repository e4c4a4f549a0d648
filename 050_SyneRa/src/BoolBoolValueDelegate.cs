namespace SyneRa
{
    /// <summary>
    /// Define a delegate of the format bool BoolMethodName(bool value).
    /// </summary>
    /// <param name="value">The value.</param>
    public delegate bool BoolBoolValueDelegate(bool value);
}
