namespace Dalladex.AccessControl.S2
{
    /// <summary>
    /// S2 API commands supported by S2 Adapter
    /// </summary>
    public enum S2Commands
    {
        /// <summary>
        /// Unknown (default) value
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// "Login"
        /// </summary>
        Login,
        /// <summary>
        /// "Logout"
        /// </summary>
        Logout,
        /// <summary>
        /// "AddVisitor"
        /// </summary>
        AddVisitor,
        /// <summary>
        /// "ModifyVisitor"
        /// </summary>
        ModifyVisitor,
        /// <summary>
        /// "DeleteVisitor"
        /// </summary>
        DeleteVisitor,
        /// <summary>
        /// "GetVisitor"
        /// </summary>
        GetVisitor,
        /// <summary>
        /// "AddCredential"
        /// </summary>
        AddCredential,
        /// <summary>
        /// "DeleteCredential"
        /// </summary>
        DeleteCredential,
        /// <summary>
        /// "GetAccessLevels"
        /// </summary>
        GetAccessLevels,
        /// <summary>
        /// "GetCardFormats"
        /// </summary>
        GetCardFormats
    }
}
