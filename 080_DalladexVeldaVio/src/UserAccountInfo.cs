/*
 * Holds a user's id, name and private password, and converts them to and from a Dalladex blob of
 * tagged values where the password is stored encrypted. It also compares a supplied password, or a
 * whole account, against the stored values.
 */
using System;
using SyneRa;

namespace Dalladex.VeldaVio
{
    public class UserAccountInfo
    {
        public int UserId { get; set; }
        public String UserName { get; set; }
        // for internal use only
        private String Password { get; set; }

        public UserAccountInfo()
        {
        }

        public UserAccountInfo(int userId, String userName, String password)
        {
            UserId = userId;
            UserName = userName;
            Password = password;
        }

        /// <summary>
        ///     Returns a new User Account Object from a Dalladex Blob of Bytes.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public bool ReadClassFromByteArray(Byte[] bytes)
        {
            try
            {
                string sourceString;
                StringHelper.DalladexBlobToString(bytes, out sourceString);
                // Fields are assigned in order, so if a later line throws, UserId and possibly
                // UserName already hold the new values when false is returned.
                UserId =  Convert.ToInt32(StringHelper.ReadTagValue(sourceString, "UserID"));
                UserName = StringHelper.ReadTagValue(sourceString, "UserName");
                Password = Encryption.DecryptString(StringHelper.ReadTagValue(sourceString, "Password"));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Returns the User Account as a Dalladex Blob of Bytes, the form ReadClassFromByteArray reads.
        /// </summary>
        public Byte[] WriteClassToByteArray()
        {
            // Builds, for example,
            // <UserID>7</UserID><UserName>ann</UserName><Password>…</Password>, using the same tag
            // names ReadClassFromByteArray looks up.
            return ("<UserID>" + UserId + "</UserID><UserName>" + UserName + "</UserName><Password>" + Encryption.EncryptString(Password) + "</Password>").StringToDalladexBlob();
        }

        public bool IsPasswordValid(String password)
        {
            // Null and empty count as equal: with a null stored password, an empty string passes,
            // while "abc" only matches "abc".
            return (password == Password) || (string.IsNullOrEmpty(password) && string.IsNullOrEmpty(Password));
        }

        public bool IsSameAs(UserAccountInfo userAccountInfo)
        {
            // Reads the other instance's private Password too, so the same id and name with
            // different passwords are not the same. A null argument throws.
            return (userAccountInfo.UserId == UserId) && (userAccountInfo.UserName == UserName) && (userAccountInfo.Password == Password);
        }
    }
}
