namespace SyneRa
{
    /// <summary>
    /// Define a delegate of the format bool BoolMethodName(int value).
    /// </summary>
    public delegate bool BoolIntValueDelegate(int value);
}
