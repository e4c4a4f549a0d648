/*
 * Converts group, id and user records to and from XmlRpcStruct dictionaries, using the snake_case
 * keys of the XML-RPC calls. BrivoStructId is the type/value pair nested in every other struct for
 * its own id, card ids and group ids. StructUser reads a whole response, including arrays of
 * nested structs. It also builds an outgoing struct from a BrivoGroupFieldMappings record:
 * GetUserXmlRpcStruct fills its properties and then calls the private BuildXmlRpcStructure. That
 * outgoing struct takes its group id from DriverManager.Instance, so building a user also creates
 * and initializes that singleton if it does not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;

using CookComputing.XmlRpc;

namespace Dalladex.AccessControl.Brivo
{
    /// <summary>
    /// Group record that builds and reads the same three keys, so a struct built here can be read
    /// back by ReadFromXmlRpcStructure.
    /// </summary>
    public class StructGroup
    {
        public string Name { get; set; }
        public BrivoStructId BrivoId { get; set; }
        public int MemberCount { get; set; }

        /// <summary>
        /// Non-null defaults let BuildXmlRpcStructure call into BrivoId without a null check.
        /// </summary>
        public StructGroup()
        {
            Name = string.Empty;
            BrivoId = new BrivoStructId();
            MemberCount = 0;
        }

        public XmlRpcStruct BuildXmlRpcStructure()
        {
            return new XmlRpcStruct
                       {
                           {"name", Name},
                           {"brivo_id", BrivoId.BuildXmlRpcStructure()},
                           {"member_count", MemberCount},
                       };
        }

        /// <summary>
        /// Returns false only for a null struct. The casts are direct, so a value of another type
        /// throws instead of returning false.
        /// </summary>
        public bool ReadFromXmlRpcStructure(XmlRpcStruct theStruct)
        {
            if (theStruct == null)
                return false;

            Name = (string)theStruct["name"];
            // The nested call's result is ignored: if "brivo_id" holds null, the old BrivoId
            // values stay in place and this method still returns true.
            BrivoId.ReadFromXmlRpcStructure((XmlRpcStruct)theStruct["brivo_id"]);
            MemberCount = (int)theStruct["member_count"];

            return true;
        }
    }

    /// <summary>
    /// The XmlRpcMember names "type" and "value" match the keys the hand-built struct uses below.
    /// </summary>
    public class BrivoStructId
    {
        [XmlRpcMember("type")]
        public string IdType { get; set; }
        [XmlRpcMember("value")]
        public string IdValue { get; set; }

        /// <summary>
        /// Empty strings count as "no id": StructUser.BuildXmlRpcStructure leaves out any id whose
        /// IdValue is empty.
        /// </summary>
        public BrivoStructId()
        {
            IdType = string.Empty;
            IdValue = string.Empty;
        }

        public BrivoStructId(string type, string value)
        {
            IdType = type;
            IdValue = value;
        }

        public XmlRpcStruct BuildXmlRpcStructure()
        {
            return new XmlRpcStruct
                       {
                           {"type", IdType},
                           {"value", IdValue},
                       };
        }

        /// <summary>
        /// On a null struct the current values are kept and false is returned.
        /// </summary>
        public bool ReadFromXmlRpcStructure(XmlRpcStruct theStruct)
        {
            if (theStruct == null)
                return false;

            IdType = (string)theStruct["type"];
            IdValue = (string)theStruct["value"];

            return true;
        }
    }

    public class StructUser
    {
        /// <summary>
        /// Public fields rather than properties. The constructor creates each list, and reads clear
        /// and refill them rather than replacing them.
        /// </summary>
        public List<BrivoStructId> CardIds;
        public List<BrivoStructId> GroupIds;
        public List<StructCustomField> CustomFields;

        public BrivoStructId BrivoId { get; set; }  
        // LobbyTrackId is our unique user id
        public BrivoStructId LobbyTrackId { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Pin { get; set; }

        /// <summary>
        /// A single card id. It is sent only while CardIds is empty.
        /// </summary>
        public BrivoStructId CardId { get; set; }

        public StructUser()
        {
            BrivoId = new BrivoStructId();
            LobbyTrackId = new BrivoStructId();
            FirstName = string.Empty;
            LastName = string.Empty;
            StartDate = string.Empty;
            EndDate = string.Empty;
            Pin = string.Empty;
            CardId = new BrivoStructId();
            CardIds = new List<BrivoStructId>();
            GroupIds = new List<BrivoStructId>();
            CustomFields = new List<StructCustomField>();
        }

        /// <summary>
        /// Reads a full user from a server response. Each list is cleared before it is filled, so
        /// repeated reads do not pile up entries. Any exception goes to HandleException. If that
        /// returns false, the method returns false, and every field assigned before the failure
        /// keeps its new value.
        /// </summary>
        public bool ReadFromXmlRpcStructure(XmlRpcStruct responseStruct)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    var theStruct = (XmlRpcStruct)responseStruct["brivo_id"];
                    BrivoId.ReadFromXmlRpcStructure(theStruct);

                    theStruct = (XmlRpcStruct)responseStruct["card_id"];
                    CardId.ReadFromXmlRpcStructure(theStruct);

                    FirstName = (string)responseStruct["first_name"];
                    LastName = (string)responseStruct["last_name"];
                    Pin = (string)responseStruct["pin"];
                    // These two are turned into text with ToString instead of cast. For a DateTime
                    // that text follows the current culture, and BuildXmlRpcStructure later reads
                    // it back with DateTime.Parse.
                    StartDate = responseStruct["enabled"].ToString();
                    EndDate = responseStruct["expires"].ToString();

                    CardIds.Clear();

                    // Every element must be an XmlRpcStruct or the cast throws. An empty array
                    // leaves the list empty.
                    var ids = (object[])responseStruct["card_ids"];
                    for (var i = 0; i < ids.Count(); i++)
                    {
                        var id = new BrivoStructId();
                        id.ReadFromXmlRpcStructure((XmlRpcStruct)(ids[i]));
                        CardIds.Add(id);
                    }

                    GroupIds.Clear();

                    ids = (object[])responseStruct["group_ids"];
                    for (var i = 0; i < ids.Count(); i++)
                    {
                        var id = new BrivoStructId();
                        id.ReadFromXmlRpcStructure((XmlRpcStruct)(ids[i]));
                        GroupIds.Add(id);
                    }

                    CustomFields.Clear();

                    ids = (object[])responseStruct["custom_fields"];
                    for (var i = 0; i < ids.Count(); i++)
                    {
                        var customField = new StructCustomField();
                        customField.ReadFromXmlRpcStructure((XmlRpcStruct)ids[i]);
                        CustomFields.Add(customField);
                    }

                    return true;
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                        throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Replaces all custom fields with one entry per given id, setting only Id. Always returns
        /// true; a null list throws.
        /// </summary>
        public bool InitializeCustomFields(List<BrivoStructId> customFields)
        {
            CustomFields.Clear();
            for (var i = 0; i < customFields.Count(); i++)
            {
                var customField = new StructCustomField
                {
                    Id = customFields[i]
                };

                CustomFields.Add(customField);
            }
            return true;
        }

        /// <summary>
        /// Copies the mapped record into this object's properties. It then replaces GroupIds with
        /// the single configured group and CardId with one built from cardId, and builds the
        /// struct. If an exception is swallowed by HandleException, an empty struct is returned.
        /// </summary>
        public XmlRpcStruct GetUserXmlRpcStruct(BrivoGroupFieldMappings dataToTransfer, List<BrivoStructId> customFields, string brivoId, string cardId)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var returnValue = new XmlRpcStruct();
                try
                {
                    // "brivo_id" and "external_id" are the id type labels sent to the server; the
                    // same labels are used as struct keys in BuildXmlRpcStructure.
                    BrivoId.IdType = "brivo_id";
                    BrivoId.IdValue = brivoId;
                    LobbyTrackId.IdType = "external_id";
                    LobbyTrackId.IdValue = dataToTransfer.LobbyTrackRecordId;
                    FirstName = dataToTransfer.FirstName;
                    LastName = dataToTransfer.LastName;

                    StartDate = dataToTransfer.StartDate;
                    EndDate = dataToTransfer.EndDate;
                    Pin = dataToTransfer.Pin;

                    InitializeCustomFields(customFields);
                    // The group comes from the connection settings loaded into the singleton, not
                    // from the dataToTransfer argument.
                    var groupId = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Id;
                    var brivoStructGroupId = new BrivoStructId("brivo_id", groupId);
                    GroupIds.Clear();
                    GroupIds.Add(brivoStructGroupId);

                    // CardIds is not cleared here. If an earlier ReadFromXmlRpcStructure left
                    // entries in it, card_id is left out of the built struct.
                    CardId = new BrivoStructId("brivo_id", cardId);

                    returnValue = BuildXmlRpcStructure();
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                        throw;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Builds the outgoing struct. Optional keys are left out entirely when they are empty,
        /// rather than sent with empty values.
        /// </summary>
        private XmlRpcStruct BuildXmlRpcStructure()
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var theStruct = new XmlRpcStruct();

                try
                {
                    // A user without a server id, such as one not yet created, is sent without
                    // "brivo_id".
                    if (!string.IsNullOrEmpty(BrivoId.IdValue))
                        theStruct["brivo_id"] = BrivoId.BuildXmlRpcStructure();
                    if (!string.IsNullOrEmpty(LobbyTrackId.IdValue))
                        theStruct["external_id"] = LobbyTrackId.BuildXmlRpcStructure();

                    // Names and pin are always sent, even when empty.
                    theStruct["first_name"] = FirstName;
                    theStruct["last_name"] = LastName;
                    theStruct["pin"] = Pin;

                    // DateTime.MinValue until StartDate is parsed. The expires check below
                    // compares against it only when StartDate is set, so the default is never used
                    // there.
                    var enabledDate = new DateTime();
                    if (!string.IsNullOrEmpty(StartDate))
                    {
                        enabledDate = DateTime.Parse(StartDate);
                        // A start in the past is moved up to now. For example, a StartDate of
                        // yesterday 09:00 is sent as the current time.
                        if(enabledDate < DateTime.Now)
                            enabledDate = DateTime.Now;
                        // Converts to UTC, formats with the invariant culture and parses back. The
                        // result is a DateTime holding UTC clock time with the fraction of a
                        // second dropped.
                        theStruct["enabled"] = DateTime.Parse(enabledDate.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    
                    if (!string.IsNullOrEmpty(EndDate))
                    {
                        // Expiry is sent only if it is still in the future. When a start is given,
                        // it must also be at or after the start after clamping. Example: start
                        // tomorrow 09:00 and end tomorrow 08:00 means "expires" is omitted.
                        DateTime expiresDate = DateTime.Parse(EndDate);
                        if(expiresDate > DateTime.Now)
                        {
                            if (!string.IsNullOrEmpty(StartDate))
                            {
                                if(expiresDate >= enabledDate)
                                    theStruct["expires"] = DateTime.Parse(expiresDate.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                theStruct["expires"] = DateTime.Parse(expiresDate.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    // CardIds being non-empty suppresses the single card id.
                    if(CardIds.Count < 1 && !string.IsNullOrEmpty(CardId.IdValue))
                        theStruct["card_id"] = CardId.BuildXmlRpcStructure();

                    // Each list becomes an object[] of nested structs; an empty list omits its
                    // key.
                    if (GroupIds != null)
                    {
                        int count = GroupIds.Count;
                        if (count > 0)
                        {
                            var groupIds = new object[count];
                            for (int i = 0; i < count; i++)
                            {
                                groupIds[i] = GroupIds[i].BuildXmlRpcStructure();
                            }
                            theStruct["group_ids"] = groupIds;
                        }
                    }
                    if (CustomFields != null)
                    {
                        int count = CustomFields.Count;
                        if (count > 0)
                        {
                            var customFields = new object[count];
                            for (int i = 0; i < count; i++)
                            {
                                customFields[i] = CustomFields[i].BuildXmlRpcStructure();
                            }
                            theStruct["custom_fields"] = customFields;
                        }
                    }
                }
                catch (Exception e)
                {
                    // When HandleException swallows the error, the struct is returned with only
                    // the keys set before the failure.
                    if (e.HandleException())
                        throw;
                }
                return theStruct;
            }
        }
    }
}
