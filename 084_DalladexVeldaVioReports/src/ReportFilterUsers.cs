/*
 * Holds a report's choice of whose log entries to include: the current user, all users, or a list
 * of selected user IDs. GetSqlString turns that choice into a condition on logPerson.UserID for a
 * report query. The choice is stored and restored through XML by WriteXml and ReadXmlElement.
 * DeepClone copies it with its own list.
 */
namespace Dalladex.VeldaVio.Reports
{
    #region NameSpace

    using System.Collections.Generic;
    using System.Xml;
    using SyneRa;
    using SyneRa.Extensions;

    #endregion

    public class ReportFilterUsers : DalladexBaseClass<ReportFilterUsers>
    {
        #region Enums

        public enum LogChoiceUser
        {
            CurrentUser = 0,
            AllUsers = 1,
            SelectedUsers = 2,
        }

        #endregion

        #region Properties

        public LogChoiceUser UserOption
        {
            get;
            set;
        }


        public List<int> UserList
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A new filter starts unfiltered, with AllUsers and an empty, non-null list for
        /// GetSqlString to iterate.
        /// </summary>
        public ReportFilterUsers()
        {
            this.UserOption = LogChoiceUser.AllUsers;
            this.UserList = new List<int>();
        }

        #endregion


        #region public

        /// <summary>
        /// Builds the condition text and hands it to Queries.EncaseSqlStringInParenthesis. For
        /// example, CurrentUser with 42 gives "logPerson.UserID=42". SelectedUsers with [3, 7]
        /// gives "(logPerson.UserID=3) OR (logPerson.UserID=7)". AllUsers, or SelectedUsers with an
        /// empty list, leaves the text empty.
        /// </summary>
        public string GetSqlString(long currentUserId)
        {
            string result = string.Empty;

            // When the feature check returns false, the plain empty string is returned, without
            // the parenthesis wrapping done at the end.
            if (!SyneRa.Features.Instance().AllowUserAccounts())
            {
                return result;
            }

            string nameUserId = "logPerson.UserID";

            switch (this.UserOption)
            {
                case LogChoiceUser.CurrentUser:
                    result = nameUserId + "=" + currentUserId;
                    break;

                case LogChoiceUser.AllUsers:
                    break;

                case LogChoiceUser.SelectedUsers:
                    foreach (var userId in this.UserList)
                    {
                        // The OR goes in only once text exists, so the first ID has no leading
                        // separator.
                        if (!string.IsNullOrEmpty(result))
                        {
                            result += " OR ";
                        }

                        result += "(" + nameUserId + "=" + userId + ")";
                    }

                    break;
            }

            return Queries.EncaseSqlStringInParenthesis(result);
        }

        #endregion

        #region SyneRa.DalladexBaseClass

        public override string XmlTag
        {
            get { return "ReportFilterUsers"; }
        }

        /// <summary>
        /// Called with the name of each element met while reading. Unknown names are ignored. List
        /// entries are appended to the existing UserList, which is not cleared first.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "UserOption":
                    // AllUsers is passed to ReadEnum as the fallback value.
                    this.UserOption = reader.ReadEnum(LogChoiceUser.AllUsers);
                    break;

                case "SelectedUsersList":
                    {
                        XmlSimpleListReader.ProcessList(reader, this.UserList, "item");
                        break;
                    }

                // Each of the elements Item1 to Item50 adds one integer to UserList, with 0 passed
                // to ReadInt as the fallback. WriteXml never writes these elements; it writes the
                // list only under SelectedUsersList.
                case "Item1":
                case "Item2":
                case "Item3":
                case "Item4":
                case "Item5":
                case "Item6":
                case "Item7":
                case "Item8":
                case "Item9":
                case "Item10":
                case "Item11":
                case "Item12":
                case "Item13":
                case "Item14":
                case "Item15":
                case "Item16":
                case "Item17":
                case "Item18":
                case "Item19":
                case "Item20":
                case "Item21":
                case "Item22":
                case "Item23":
                case "Item24":
                case "Item25":
                case "Item26":
                case "Item27":
                case "Item28":
                case "Item29":
                case "Item30":
                case "Item31":
                case "Item32":
                case "Item33":
                case "Item34":
                case "Item35":
                case "Item36":
                case "Item37":
                case "Item38":
                case "Item39":
                case "Item40":
                case "Item41":
                case "Item42":
                case "Item43":
                case "Item44":
                case "Item45":
                case "Item46":
                case "Item47":
                case "Item48":
                case "Item49":
                case "Item50":
                    this.UserList.Add(reader.ReadInt(0));
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("UserOption", this.UserOption);
            xmlClassWriter.WriteSimpleList("SelectedUsersList", this.UserList, "item");
        }

        /// <summary>
        /// The clone keeps only positive IDs, so any zero or negative entries are dropped. It gets
        /// its own list, so later changes to either filter's list do not reach the other.
        /// </summary>
        public override ReportFilterUsers DeepClone()
        {
            List<int> userListNew = new List<int>();
            foreach (var value in this.UserList)
            {
                if (value > 0)
                {
                    userListNew.Add(value);
                }
            }

            return new ReportFilterUsers()
            {
                UserOption = this.UserOption,
                UserList = userListNew,
            };
        }

        #endregion
    }
}
