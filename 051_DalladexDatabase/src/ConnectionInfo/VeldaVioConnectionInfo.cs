namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// Server variant of the SQL Server settings; it uses fixed SQL logins instead of Windows
    /// authentication, and the login fields are hidden from the user.
    /// </summary>
    public sealed class VeldaVioConnectionInfo : MsSqlServerConnectionInfo
    {
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.VeldaVioConnectionInfo";

        // Values for the client credentials (for companies that don't have their own credentials)
        private const string VeldaVioDefaultUserId = "sa";
        /// <summary>
        /// Default credentials applied by the constructor; companies without their own login use
        /// them.
        /// </summary>
        private const string VeldaVioDefaultPassword = "<default-server-password>";

        public override string XmlTag => XmlTagConst;
        public override bool IsVeldaVio => true;
        public override DatabaseType DatabaseType => DatabaseType.VeldaVio;

        public VeldaVioConnectionInfo()
        {
            UseWindowsAuthentication = false;
            UserId = VeldaVioDefaultUserId;
            Password = VeldaVioDefaultPassword;
        }

        /// <summary>
        /// Only names in select dropdown.
        /// </summary>
        public override bool IsLoginIdSupported() { return false; }

        /// <summary>
        /// Only names in select dropdown.
        /// </summary>
        public override bool IsPasswordSupported() { return false; }

        /// <summary>
        /// The database name is fixed elsewhere, so no database picker is offered.
        /// </summary>
        public override bool IsDatabaseSelectionSupported() { return false; }
    }
}
