namespace SyneRa
{
    /// <summary>
    /// Define a delegate of the format bool BoolMethodName().
    /// </summary>
    public delegate bool BoolNoValueDelegate();
}
