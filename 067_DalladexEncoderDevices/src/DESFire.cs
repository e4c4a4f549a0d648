/*
 * Wraps a native DESFire library used for card encoding. Each extern binds one Cdecl export and
 * returns a UInt32 status that callers compare with RETURN_CODES.OPERATION_OK. CreateHandle takes
 * a card handle and returns an IntPtr, every other extern takes such a pointer as hDESFire, and
 * DeleteHandle takes it back. A few managed helpers sit on top: GetVersion2 spreads VERSION_INFO
 * into separate out values, GetFileSettings2 drops the additional settings, and the byte readers
 * fix the unit or record size at one so that buffers stay caller-owned. The nested enums and
 * structs hold the flag, mask, status and layout values these calls exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalladex.Encoder.Devices
{
    /// <summary>
    /// Holds no fields, so no state is kept on the managed side; all context passes through the
    /// hDESFire pointer given to each call.
    /// </summary>
    public static class DESFire
    {
        /// <summary>
        /// Builds an IntPtr from hCard; the calls below take it as hDESFire, and DeleteHandle is
        /// the matching release.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateHANDLE", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CreateHandle(IntPtr hCard);

        [DllImport("DESFireCpp.dll", EntryPoint = "DFDeleteHANDLE", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteHandle(IntPtr hDESFire);

        /// <summary>
        /// AccessKey goes in only and is marshaled as a pointer to the array's bytes; nothing on
        /// this side checks its length.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFAuthenticate", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Authenticate(IntPtr hDESFire, byte KeyNumber, [In]Byte[] AccessKey);
         
        [DllImport("DESFireCpp.dll", EntryPoint = "DFChangeKeySettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ChangeKeySettings(IntPtr hDESFire, Byte NewKeySettings);

        /// <summary>
        /// Both values come back through out bytes; KeySettings can be tested against the
        /// KEY_SETTINGS bits below.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetKeySettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetKeySettings(IntPtr hDESFire, out Byte KeySettings, out Byte NKeys);
		 
        /// <summary>
        /// PrevKey defaults to null, which marshals as a null pointer, so callers may leave it out.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFChangeKey", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ChangeKey(IntPtr hDESFire, Byte KeyNumber, [In]Byte[] NewKey, [In]Byte[] PrevKey = null);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetKeyVersion", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetKeyVersion(IntPtr hDESFire, Byte KeyNumber, out Byte KeyVersion);

        /// <summary>
        /// KeySettings takes KEY_SETTINGS bits ORed together; for example MK_CHANGEABLE |
        /// CFG_CHANGEABLE gives 9.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateApplication", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CreateApplication(IntPtr hDESFire, UInt32 NewApplicationID, Byte KeySettings, Byte NApplicationKeys);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFDeleteApplication", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 DeleteApplication(IntPtr hDESFire, UInt32 ApplicationID);
		 
        /// <summary>
        /// The caller allocates ApplicationIDs with room for MaxApplicationIDs entries;
        /// NApplicationIDs reports how many of the leading entries were filled.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetApplicationIDs", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetApplicationIDs(IntPtr hDESFire, Byte MaxApplicationIDs, [Out]UInt32[] ApplicationIDs, out Byte NApplicationIDs);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFSelectApplication", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 SelectApplication(IntPtr hDESFire, UInt32 ApplicationID);

        [DllImport("DESFireCpp.dll", EntryPoint = "DFFormatPICC", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 FormatPICC(IntPtr hDESFire);

        /// <summary>
        /// The marshaler builds the out struct, creating Uid and BatchNo at their fixed sizes of 7
        /// and 5 bytes.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetVersion", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetVersion(IntPtr hDESFire, out VERSION_INFO VersionInfo);

        /// <summary>
        /// Works like GetApplicationIDs: FileIDBuffer is caller-allocated for MaxFileIDs bytes, and
        /// NFileIDsFound says how many hold results.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetFileIDs", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetFileIDs(IntPtr hDESFire, Byte MaxFileIDs, [Out]Byte[] FileIDBuffer, out Byte NFileIDsFound);

        /// <summary>
        /// AccessRights comes back as one 16-bit word whose four nibbles can be separated with
        /// ACCESS_RIGHT_MASKS and SHIFT_COUNTS.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetFileSettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetFileSettings(IntPtr hDESFire, Byte FileID, out Byte FileType, out Byte CommMode, out UInt16 AccessRights, out ADDITIONAL_FILE_SETTINGS AdditionalFileSettings);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFChangeFileSettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ChangeFileSettings(IntPtr hDESFire, Byte FileID, Byte NewCommMode, UInt16 NewAccessRights);
		 
        /// <summary>
        /// Same as ChangeFileSettings, with an extra CommEncrypted byte passed before the new mode.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFChangeFileSettings2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ChangeFileSettings2(IntPtr hDESFire, Byte FileID, Byte CommEncrypted, Byte NewCommMode, UInt16 NewAccessRights);

        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateStdDataFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CreateStdDataFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt16 AccessRights, UInt32 FileSize);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateBackupDataFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CreateBackupDataFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt16 AccessRights, UInt32 FileSize);
		 
        /// <summary>
        /// LimitedCreditEnabled is passed as a raw byte rather than a marshaled bool; the limits
        /// and initial value are signed.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateValueFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CreateValueFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt16 AccessRights, Int32 LowerLimit, Int32 UpperLimit, Int32 InitialValue, Byte LimitedCreditEnabled);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateLinearRecordFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CreateLinearRecordFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt16 AccessRights, UInt32 RecordSize, UInt32 MaxNRecords);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCreateCyclicRecordFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CreateCyclicRecordFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt16 AccessRights, UInt32 RecordSize, UInt32 MaxNRecords);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFDeleteFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 DeleteFile(IntPtr hDESFire, Byte FileID);

        /// <summary>
        /// DataBuffer is caller-allocated and filled in place, and NbytesRead says how much of it
        /// holds data; ReadData2 is the same call with an explicit CommMode.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFReadData", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadData(IntPtr hDESFire, Byte FileID, UInt32 FromOffset, UInt32 NbytesToRead, [Out]Byte[] DataBuffer, out UInt32 NbytesRead);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFReadData2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadData2(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 FromOffset, UInt32 NbytesToRead, [Out]Byte[] DataBuffer, out UInt32 NbytesRead);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFWriteData", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteData(IntPtr hDESFire, Byte FileID, UInt32 FromOffset, UInt32 NbytesToWrite, [In]Byte[] DataBuffer);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFWriteData2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteData2(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 FromOffset, UInt32 NbytesToWrite, [In]Byte[] DataBuffer);

        /// <summary>
        /// Reads NUnits units of UnitSizeInbytes each; ReadFileBytes fixes the unit size at 1 so
        /// that NUnits becomes a plain count of bytes.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFReadFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 StartAtPosition, UInt32 NUnits, UInt32 UnitSizeInbytes, [Out]Byte[] DataBuffer, out UInt32 NbytesRead);
		 
        /// <summary>
        /// DataBuffer has no [In] attribute here, but a byte array is blittable and is passed in as
        /// a pointer to the caller's bytes all the same.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFWriteFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteFile(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 StartAtPosition, UInt32 NbytesToWrite, Byte[] DataBuffer);

        /// <summary>
        /// Amount comes back as a signed 32-bit value, matching the signed limits given to
        /// CreateValueFile.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetValue(IntPtr hDESFire, Byte FileID, out Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFGetValue2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetValue2(IntPtr hDESFire, Byte FileID, byte CommMode, out Int32 Amount);
		 
        /// <summary>
        /// Credit, Debit and LimitedCredit each have a 2 form that takes a CommMode; ModifyValue
        /// takes the command code itself as a parameter, along with CommMode.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCredit", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Credit(IntPtr hDESFire, Byte FileID, Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFCredit2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Credit2(IntPtr hDESFire, Byte FileID, byte CommMode, Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFDebit", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Debit(IntPtr hDESFire, Byte FileID, Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFDebit2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Debit2(IntPtr hDESFire, Byte FileID, byte CommMode, Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFLimitedCredit", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 LimitedCredit(IntPtr hDESFire, Byte FileID, Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFLimitedCredit2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 LimitedCredit2(IntPtr hDESFire, Byte FileID, byte CommMode, Int32 Amount);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFModifyValue", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ModifyValue(IntPtr hDESFire, Byte CommandCode, Byte FileID, Byte CommMode, int Amount);

        //note memory allocation issue
        //	by coding it this way memory ownership is with the caller

        [DllImport("DESFireCpp.dll", EntryPoint = "DFReadRecords", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadRecords(IntPtr hDESFire, Byte FileID, UInt32 FromRecord, UInt32 NRecordsToRead, UInt32 RecordSize, [Out]Byte[] DataBuffer, out UInt32 NRecordsRead);
		 
        /// <summary>
        /// Reads NRecordsToRead records of RecordSize bytes each into DataBuffer, so the buffer
        /// needs room for their product; for example, 4 records of 16 bytes need 64.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFReadRecords2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadRecords2(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 FromRecord, UInt32 NRecordsToRead, UInt32 RecordSize, [Out]Byte[] DataBuffer, out UInt32 NRecordsRead);
		 
        /// <summary>
        /// Takes the same byte offset and length pair as WriteData; WriteRecord2 adds an explicit
        /// CommMode.
        /// </summary>
        [DllImport("DESFireCpp.dll", EntryPoint = "DFWriteRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteRecord(IntPtr hDESFire, Byte FileID, UInt32 FromOffset, UInt32 NbytesToWrite, [In]Byte[] DataBuffer);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFWriteRecord2", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteRecord2(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 FromOffset, UInt32 NbytesToWrite, [In]Byte[] DataBuffer);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFClearRecordFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ClearRecordFile(IntPtr hDESFire, Byte FileID);

        [DllImport("DESFireCpp.dll", EntryPoint = "DFCommitTransaction", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 CommitTransaction(IntPtr hDESFire);
		 
        [DllImport("DESFireCpp.dll", EntryPoint = "DFAbortTransaction", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 AbortTransaction(IntPtr hDESFire);

        /// <summary>
        /// Returns the status of GetVersion unchanged. Uid and BatchNo belong to the caller: pass
        /// null to skip either one, or pass arrays of at least 7 and 5 bytes, because CopyTo throws
        /// ArgumentException when the target is shorter.
        /// </summary>
        public static UInt32 GetVersion2(IntPtr hDESFire, out Byte HwVendorID, out Byte HwType, out Byte HwSubType, out Byte HwMajorVersion, out Byte HwMinorVersion, out Byte HwStorageSize, out Byte HwProtocol,
                                    out Byte SwVendorID, out Byte SwType, out Byte SwSubType, out Byte SwMajorVersion, out Byte SwMinorVersion, out Byte SwStorageSize, out Byte SwProtocol,
                                   [Out]Byte[] Uid, [Out]Byte[] BatchNo, out Byte ProductionCW, out Byte ProductionYear)
        {
            // C# needs every out value set before any return, including the early return on
            // failure, so all start at zero; after a failed call the caller sees zeros and Uid and
            // BatchNo are left untouched.
            HwVendorID = HwType = HwSubType = HwMajorVersion = HwMinorVersion = HwStorageSize = HwProtocol = 0;
            SwVendorID = SwType = SwSubType = SwMajorVersion = SwMinorVersion = SwStorageSize = SwProtocol = 0;
            ProductionCW = ProductionYear = 0;
         
            VERSION_INFO VersionInfo = new VERSION_INFO();

            // The out call replaces the struct built just above.
            UInt32 ReturnCode = GetVersion(hDESFire, out VersionInfo);
            // RETURN_CODES is a byte enum while the native calls return UInt32, hence the cast
            // before comparing; any code other than OPERATION_OK is handed back as is.
            if (ReturnCode != (UInt32)RETURN_CODES.OPERATION_OK) return ReturnCode;

            HwVendorID = VersionInfo.HwVendorID;
            HwType = VersionInfo.HwType;
            HwSubType = VersionInfo.HwSubType;
            HwMajorVersion = VersionInfo.HwMajorVersion;
            HwMinorVersion = VersionInfo.HwMinorVersion;
            HwStorageSize = VersionInfo.HwStorageSize;
            HwProtocol = VersionInfo.HwProtocol;

            SwVendorID = VersionInfo.SwVendorID;
            SwType = VersionInfo.SwType;
            SwSubType = VersionInfo.SwSubType;
            SwMajorVersion = VersionInfo.SwMajorVersion;
            SwMinorVersion = VersionInfo.SwMinorVersion;
            SwStorageSize = VersionInfo.SwStorageSize;
            SwProtocol = VersionInfo.SwProtocol;

            ProductionCW = VersionInfo.ProductionCW;
            ProductionYear = VersionInfo.ProductionYear;

            // On success the struct always carries 7 Uid bytes and 5 BatchNo bytes, copied from
            // index 0; any extra room in a longer caller array keeps its old contents.
            if (Uid != null) VersionInfo.Uid.CopyTo(Uid, 0);
            if (BatchNo != null) VersionInfo.BatchNo.CopyTo(BatchNo, 0);
            return ReturnCode;
        }

        /// <summary>
        /// Gives back only the type, mode and rights. The additional settings are read into a local
        /// and dropped, so callers who need sizes, limits or record counts use GetFileSettings
        /// directly.
        /// </summary>
        public static UInt32 GetFileSettings2(IntPtr hDESFire, Byte FileID, out Byte FileType, out Byte CommMode, out UInt16 AccessRights)
        {
            // The out call assigns all three again, so these zeros never reach the caller.
            CommMode = 0;
            FileType = 0;
            AccessRights = 0;            
            ADDITIONAL_FILE_SETTINGS AdditionalSettings = new ADDITIONAL_FILE_SETTINGS();

            UInt32 ReturnCode = GetFileSettings(hDESFire, FileID, out FileType, out CommMode, out AccessRights, out AdditionalSettings);
            return ReturnCode;
        }

        //assuming that all records are same size (for DESFire these are either one byte size or two byte size records)
        //this way I circumvent memory ownership issue when reading records from DLL
        //i.e. care taken not to cross DLL boundary

        public static UInt32 ReadFileBytes(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 StartAtPosition, UInt32 NbytesToRead, [Out]Byte[] DataBuffer, out UInt32 NbytesRead)
        {
            // A unit size of 1 makes NbytesToRead the unit count; asking for 10 bytes from
            // position 4 reads ten one-byte units starting there.
            return ReadFile(hDESFire, FileID, CommMode, StartAtPosition, NbytesToRead, 1, DataBuffer, out NbytesRead);
        }

        public static UInt32 ReadRecordBytes(IntPtr hDESFire, Byte FileID, UInt32 FromRecord, UInt32 NbytesToRead, [Out]Byte[] DataBuffer, out UInt32 NRecordsRead)
        {
            // RecordSize 1 makes every record one byte, so NbytesToRead goes in as the record
            // count and NRecordsRead comes back as a byte count; asking for 6 reads six one-byte
            // records.
            return ReadRecords(hDESFire, FileID, FromRecord, NbytesToRead, 1, DataBuffer, out NRecordsRead); 
        }

        public static UInt32 ReadRecordBytes2(IntPtr hDESFire, Byte FileID, Byte CommMode, UInt32 FromRecord, UInt32 NbytesToRead, [Out]Byte[] DataBuffer, out UInt32 NRecordsRead)
        {
            // Same as ReadRecordBytes, with CommMode passed through to ReadRecords2.
            return ReadRecords2(hDESFire, FileID, CommMode, FromRecord, NbytesToRead, 1, DataBuffer, out NRecordsRead);
        }

 

        //Flags (OR-ed flag values)
        public enum COMM_MODE_FLAG_MASKS : byte
        {
            PLAIN = 0,
            MACED = 1,
            PLAIN2 = 2,
            /// <summary>
            /// ENCIPHERED, 3, is MACED, 1, and PLAIN2, 2, ORed together.
            /// </summary>
            ENCIPHERED = 3
        };
        public enum COMM_MODE_FLAGS : byte
        {
            /// <summary>
            /// Single bits: CRYPTO is bit 0 and ENCIPHERED is bit 1.
            /// </summary>
            CRYPTO = 1,
            ENCIPHERED = 2,
        };
        public enum ACCESS_RIGHTS : byte
        {
            READ_ONLY = 12,
            GET_WRITE_ONLY = 8,
            GET_READ_WRITE = 4,
        };
        public enum ACCESS_RIGHT_MASKS : ushort
        {
            /// <summary>
            /// Each mask covers one nibble of the 16-bit access-rights word, and (rights &amp;
            /// mask) &gt;&gt; shift, using the matching SHIFT_COUNTS entry, isolates it. For 0x1234
            /// this gives 1 for READ_ONLY, 2 for WRITE_ONLY and 3 for READ_WRITE;
            /// CHANGE_ACCESS_RIGHTS needs no shift and gives 4.
            /// </summary>
            READ_ONLY = 0xf000,
            WRITE_ONLY = 0x0f00,
            READ_WRITE = 0x00f0,
            CHANGE_ACCESS_RIGHTS = 0x000f,
        }

        public enum SHIFT_COUNTS : byte
        {
            GET_READ_ONLY = 12,
            GET_WRITE_ONLY = 8,
            GET_READ_WRITE = 4,
        }

        public enum RETURN_CODES : byte
        {
            /// <summary>
            /// Compared with the UInt32 results of the native calls after a cast; only OPERATION_OK
            /// counts as success in GetVersion2.
            /// </summary>
            OPERATION_OK         = 0x00,
            NO_CHANGES           = 0x0C,
            OUT_OF_EEPROM_ERROR  = 0x0E,
            ILLEGAL_COMMAND_CODE = 0x1C,
            INTEGRITY_ERROR      = 0x1E,
            NO_SUCH_KEY          = 0x40,
            CARD_NOT_READY       = 0x67,
            LENGTH_ERROR         = 0x7E,
            PERMISSION_DENIED    = 0x9D,
            PARAMETER_ERROR      = 0x9E,
            APPLICATION_NOT_FOUND= 0xA0,
            APPL_INTEGRITY_ERROR = 0xA1,
            AUTHENTICATION_CORRECT=0xAC,
            AUTHENTICATION_ERROR = 0xAE,
            ADDITIONAL_FRAME     = 0xAF,
            BOUNDARY_ERROR       = 0xBE,
            CARD_INTEGRITY_ERROR = 0xC1,
            COMMAND_ABORTED      = 0xCA, 
            CARD_DISABLED_ERROR  = 0xCD,
            COUNT_ERROR          = 0xCE,
            DUPLICATE_ERROR      = 0xDE,
            FILE_NOT_FOUND       = 0xF0, 
            FILE_INTEGRITY_ERROR = 0xF1,   
            EEPROM_ERROR         = 0xEE  
        };
        
        //File Types
        public enum FILE_TYPES : byte
        {
            /// <summary>
            /// Values 0 to 4, to compare with the FileType byte returned by GetFileSettings.
            /// </summary>
            STANDARD_DATA = 0,
            BACKUP_DATA = 1,
            VALUE = 2,
            LINEAR_RECORD = 3,
            CYCLIC_RECORD = 4,
        }
        //Key Settings
        public enum KEY_SETTINGS : byte
        {
            /// <summary>
            /// Bit flags to OR together; NOT_CHANGEABLE is zero, meaning no bit is set.
            /// </summary>
            NOT_CHANGEABLE = 0,
            MK_CHANGEABLE = 1,
            DIRACC_FREE = 2,
            CREDEL_FREE = 4,
            CFG_CHANGEABLE = 8,
        }
        
        //Version info for different layers
        [StructLayout(LayoutKind.Sequential)]
        public struct VERSION_INFO
        {
            /// <summary>
            /// Every field is a byte or a byte array, so sequential layout adds no padding: 14
            /// version bytes, 7 for Uid, 5 for BatchNo and 2 at the end make 28 bytes, and the
            /// field order must stay as it is for the marshaler.
            /// </summary>
            public Byte HwVendorID;
            public Byte HwType;
            public Byte HwSubType;
            public Byte HwMajorVersion;
            public Byte HwMinorVersion;
            public Byte HwStorageSize;
            public Byte HwProtocol;

            public Byte SwVendorID;
            public Byte SwType;
            public Byte SwSubType;
            public Byte SwMajorVersion;
            public Byte SwMinorVersion;
            public Byte SwStorageSize;
            public Byte SwProtocol;

            /// <summary>
            /// ByValArray embeds the array inline at a fixed size, so changing SizeConst moves
            /// every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public Byte[] Uid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public Byte[] BatchNo;

            public Byte ProductionCW;
            public Byte ProductionYear;
        }

        //Additional File Settings for Record/Value/etc. files
        [StructLayout(LayoutKind.Sequential)]
        public struct ADDITIONAL_FILE_SETTINGS
        {
            /// <summary>
            /// The dashed lines split the fields into three groups, and field order and types fix
            /// the marshaled layout.
            /// </summary>
            public UInt32 eFileSize;   // file size for standard data file and backup datafile
            //------------------------------------------------------
            public Int32 LowerLimit;
            public Int32 UpperLimit;
            public UInt32 LimitedCredit;
            /// <summary>
            /// Under default sequential packing, three pad bytes follow this byte so that
            /// RecordSize starts on a 4-byte boundary.
            /// </summary>
            public Byte LimitedCreditEnabled;
            //------------------------------------------------------
            public UInt32 RecordSize;
            public UInt32 MaxNRecords;
            public UInt32 CurrNRecords;
        }
    }
}
