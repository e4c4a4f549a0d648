/*
 * Result codes for connector commands: zero is success, and every failure is negative.
 */
namespace Dalladex.AccessConnector.Base
{
    public enum CommandResultCodes
    {
        Success = 0,
        UnknownError = -1,
        Unauthorized = -2,
        ConnectionTimeout = -3,
        InvalidBadgeId = -4,
        BadgeIdInUse = -5
    }
}
