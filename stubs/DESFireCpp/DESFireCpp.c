/* Stands in for DESFireCpp.dll (the native MIFARE DESFire library behind 067 DESFire.cs) on Linux: each DF call is
 * sent to the card as its DESFire native command wrapped in an ISO 7816-4 APDU (90 cmd 00 00 Lc data 00, additional
 * frames 90 AF) through pcsc-lite on the card handle given to DFCreateHANDLE. Authenticate is the legacy mutual
 * authentication (0A) with a 16-byte DES/2K3DES key; ChangeKey, ChangeKeySettings and ChangeFileSettings2 (when
 * CommEncrypted) encipher their data with its session key (DESFireCrypto.h); file data go in plain communication mode
 * (no MAC or enciphering, whatever CommMode says). It returns the card's DESFire status (91 xx: xx), else the ISO
 * status word, else the PC/SC error. Built by .ci/run as /usr/local/lib/libDESFireCpp.so;
 * Dalladex.Encoder.Devices.dll.config maps DESFireCpp.dll to it. */
#include <stdlib.h>
#include <string.h>
#include <openssl/rand.h>
#include <winscard.h>
#include "DESFireCrypto.h"

typedef unsigned char BYTE8;
typedef unsigned int U32;

typedef struct
{
	SCARDHANDLE card;
	int key; /* the key authenticated, -1 none */
	unsigned char session[16];
} DESFIRE;

typedef struct
{
	BYTE8 HwVendorID, HwType, HwSubType, HwMajorVersion, HwMinorVersion, HwStorageSize, HwProtocol;
	BYTE8 SwVendorID, SwType, SwSubType, SwMajorVersion, SwMinorVersion, SwStorageSize, SwProtocol;
	BYTE8 Uid[7], BatchNo[5], ProductionCW, ProductionYear;
} VERSION_INFO;

typedef struct
{
	U32 eFileSize;
	int LowerLimit, UpperLimit;
	U32 LimitedCredit;
	BYTE8 LimitedCreditEnabled;
	U32 RecordSize, MaxNRecords, CurrNRecords;
} ADDITIONAL_FILE_SETTINGS;

#define OK 0x00
#define ADDITIONAL_FRAME 0xAF
#define LENGTH_ERROR 0x7E
#define AUTHENTICATION_ERROR 0xAE
#define FRAME 52 /* data bytes per frame */

/* Sends one frame; the reply data goes to rx (up to *rxLength), the status is returned */
static U32 Frame(DESFIRE *h, BYTE8 command, const BYTE8 *data, size_t length, BYTE8 *rx, size_t *rxLength)
{
	BYTE8 apdu[5 + 255 + 1], reply[256 + 2];
	DWORD protocol = 0, replyLength = sizeof reply;
	size_t n = 0;
	LONG rv;

	apdu[n++] = 0x90; apdu[n++] = command; apdu[n++] = 0x00; apdu[n++] = 0x00;
	if (length > 0)
	{
		apdu[n++] = (BYTE8)length;
		memcpy(apdu + n, data, length);
		n += length;
	}
	apdu[n++] = 0x00;
	rv = SCardStatus(h->card, NULL, NULL, NULL, &protocol, NULL, NULL);
	if (rv == SCARD_S_SUCCESS)
		rv = SCardTransmit(h->card, protocol == SCARD_PROTOCOL_T0 ? SCARD_PCI_T0 : SCARD_PCI_T1, apdu, n, NULL, reply,
			&replyLength);
	if (rv != SCARD_S_SUCCESS)
		return (U32)rv;
	if (replyLength < 2)
		return LENGTH_ERROR;
	replyLength -= 2;
	if (rx && rxLength)
	{
		if (replyLength > *rxLength)
			return LENGTH_ERROR;
		memcpy(rx, reply, replyLength);
		*rxLength = replyLength;
	}
	if (reply[replyLength] == 0x91)
		return reply[replyLength + 1];
	if (reply[replyLength] == 0x90 && reply[replyLength + 1] == 0x00)
		return OK;
	return ((U32)reply[replyLength] << 8) | reply[replyLength + 1];
}

/* A whole command: the data goes out in frames of FRAME bytes after the header bytes, the reply is gathered over
 * additional frames; *rxLength is the room in rx going in and the bytes received coming out */
static U32 Command(DESFIRE *h, BYTE8 command, const BYTE8 *header, size_t headerLength, const BYTE8 *data,
	size_t length, BYTE8 *rx, size_t *rxLength)
{
	BYTE8 frame[FRAME + 16];
	size_t room = rxLength ? *rxLength : 0, received = 0, part, n = headerLength;
	U32 status;

	memcpy(frame, header, headerLength);
	part = length < FRAME - headerLength ? length : FRAME - headerLength;
	memcpy(frame + n, data, part);
	status = Frame(h, command, frame, n + part, NULL, NULL);
	for (;;)
	{
		data += part;
		length -= part;
		if (status != ADDITIONAL_FRAME)
			break;
		if (length == 0)
		{
			/* the card has more to send */
			part = room - received;
			status = Frame(h, ADDITIONAL_FRAME, NULL, 0, rx ? rx + received : NULL, rx ? &part : NULL);
			received += rx ? part : 0;
			part = 0;
			continue;
		}
		part = length < FRAME ? length : FRAME;
		status = Frame(h, ADDITIONAL_FRAME, data, part, NULL, NULL);
	}
	if (rxLength)
		*rxLength = received;
	return status;
}

/* Commands whose reply comes in the first frame */
static U32 Ask(DESFIRE *h, BYTE8 command, const BYTE8 *data, size_t length, BYTE8 *rx, size_t *rxLength)
{
	size_t room = *rxLength, received = *rxLength;
	U32 status = Frame(h, command, data, length, rx, &received);

	while (status == ADDITIONAL_FRAME && received < room)
	{
		size_t part = room - received;
		status = Frame(h, ADDITIONAL_FRAME, NULL, 0, rx + received, &part);
		received += part;
	}
	*rxLength = received;
	return status;
}

static size_t Le(BYTE8 *out, U32 value, int bytes)
{
	int i;
	for (i = 0; i < bytes; i++)
		out[i] = (BYTE8)(value >> (8 * i));
	return bytes;
}

static U32 FromLe(const BYTE8 *in, int bytes)
{
	U32 value = 0;
	int i;
	for (i = bytes - 1; i >= 0; i--)
		value = (value << 8) | in[i];
	return value;
}

static U32 Simple(DESFIRE *h, BYTE8 command, const BYTE8 *data, size_t length)
{
	return Frame(h, command, data, length, NULL, NULL);
}

/* Sends a command whose data after the header bytes go enciphered with the session key: the plain bytes and their
 * CRCs, padded with zeros to whole blocks */
static U32 Enciphered(DESFIRE *h, BYTE8 command, BYTE8 *data, size_t header, size_t length)
{
	length = (length + 7) / 8 * 8;
	Chain(h->session, data + header, length, 0, 1);
	return Simple(h, command, data, header + length);
}

DESFIRE *DFCreateHANDLE(SCARDHANDLE hCard)
{
	DESFIRE *h = calloc(1, sizeof *h);
	if (h)
	{
		h->card = hCard;
		h->key = -1;
	}
	return h;
}

void DFDeleteHANDLE(DESFIRE *h)
{
	free(h);
}

/* The card sends RndB enciphered, takes RndA and RndB' and answers RndA' if the key is its own. 006 hands the key
 * reversed (a buffer of fixed length), so it is turned back to the order typed, the one ChangeKey's keys come in */
U32 DFAuthenticate(DESFIRE *h, BYTE8 KeyNumber, const BYTE8 *Reversed)
{
	BYTE8 rndA[8], rndB[8], token[16], AccessKey[16];
	size_t length = sizeof rndB;
	U32 status = Frame(h, 0x0A, &KeyNumber, 1, rndB, &length);
	int i;

	for (i = 0; i < 16; i++)
		AccessKey[i] = Reversed[15 - i];
	h->key = -1;
	if (status != ADDITIONAL_FRAME)
		return status;
	Chain(AccessKey, rndB, 8, 0, 0);
	RAND_bytes(rndA, 8);
	memcpy(token, rndA, 8);
	Rotate(token + 8, rndB);
	Chain(AccessKey, token, 16, 0, 1);
	length = 8;
	status = Frame(h, ADDITIONAL_FRAME, token, 16, token, &length);
	if (status != OK)
		return status;
	Chain(AccessKey, token, 8, 0, 0);
	Rotate(token + 8, rndA);
	if (memcmp(token, token + 8, 8) != 0)
		return AUTHENTICATION_ERROR;
	SessionKey(AccessKey, rndA, rndB, h->session);
	h->key = KeyNumber;
	return OK;
}

U32 DFChangeKeySettings(DESFIRE *h, BYTE8 NewKeySettings)
{
	BYTE8 data[8] = { NewKeySettings };
	Crc(data, 1, data + 1);
	return Enciphered(h, 0x54, data, 0, 3);
}

U32 DFGetKeySettings(DESFIRE *h, BYTE8 *KeySettings, BYTE8 *NKeys)
{
	BYTE8 rx[2] = { 0, 0 };
	size_t length = sizeof rx;
	U32 status = Ask(h, 0x45, NULL, 0, rx, &length);
	*KeySettings = rx[0];
	*NKeys = rx[1];
	return status;
}

/* The new key and its CRC; for another key than the authenticated one the new key XOR the previous one (PrevKey, else
 * zeros), its CRC and the new key's CRC */
U32 DFChangeKey(DESFIRE *h, BYTE8 KeyNumber, const BYTE8 *NewKey, const BYTE8 *PrevKey)
{
	BYTE8 data[1 + 24] = { KeyNumber };
	int i, other = KeyNumber != h->key;

	if (!NewKey)
		return Simple(h, 0xC4, data, 1);
	for (i = 0; i < 16; i++)
		data[1 + i] = NewKey[i] ^ (other && PrevKey ? PrevKey[i] : 0);
	Crc(data + 1, 16, data + 17);
	if (other)
		Crc(NewKey, 16, data + 19);
	return Enciphered(h, 0xC4, data, 1, other ? 20 : 18);
}

U32 DFGetKeyVersion(DESFIRE *h, BYTE8 KeyNumber, BYTE8 *KeyVersion)
{
	size_t length = 1;
	*KeyVersion = 0;
	return Ask(h, 0x64, &KeyNumber, 1, KeyVersion, &length);
}

U32 DFCreateApplication(DESFIRE *h, U32 NewApplicationID, BYTE8 KeySettings, BYTE8 NApplicationKeys)
{
	BYTE8 data[5];
	Le(data, NewApplicationID, 3);
	data[3] = KeySettings;
	data[4] = NApplicationKeys;
	return Simple(h, 0xCA, data, 5);
}

U32 DFDeleteApplication(DESFIRE *h, U32 ApplicationID)
{
	BYTE8 data[3];
	return Simple(h, 0xDA, data, Le(data, ApplicationID, 3));
}

U32 DFGetApplicationIDs(DESFIRE *h, BYTE8 MaxApplicationIDs, U32 *ApplicationIDs, BYTE8 *NApplicationIDs)
{
	BYTE8 rx[3 * 255];
	size_t length = 3 * (size_t)MaxApplicationIDs, i;
	U32 status = Ask(h, 0x6A, NULL, 0, rx, &length);
	for (i = 0; i < length / 3; i++)
		ApplicationIDs[i] = FromLe(rx + 3 * i, 3);
	*NApplicationIDs = (BYTE8)(length / 3);
	return status;
}

U32 DFSelectApplication(DESFIRE *h, U32 ApplicationID)
{
	BYTE8 data[3];
	h->key = -1;
	return Simple(h, 0x5A, data, Le(data, ApplicationID, 3));
}

U32 DFFormatPICC(DESFIRE *h)
{
	return Simple(h, 0xFC, NULL, 0);
}

U32 DFGetVersion(DESFIRE *h, VERSION_INFO *VersionInfo)
{
	BYTE8 rx[28];
	size_t length = sizeof rx;
	U32 status = Ask(h, 0x60, NULL, 0, rx, &length);
	memset(VersionInfo, 0, sizeof *VersionInfo);
	memcpy(VersionInfo, rx, length);
	return status;
}

U32 DFGetFileIDs(DESFIRE *h, BYTE8 MaxFileIDs, BYTE8 *FileIDBuffer, BYTE8 *NFileIDsFound)
{
	size_t length = MaxFileIDs;
	U32 status = Ask(h, 0x6F, NULL, 0, FileIDBuffer, &length);
	*NFileIDsFound = (BYTE8)length;
	return status;
}

U32 DFGetFileSettings(DESFIRE *h, BYTE8 FileID, BYTE8 *FileType, BYTE8 *CommMode, unsigned short *AccessRights,
	ADDITIONAL_FILE_SETTINGS *AdditionalFileSettings)
{
	BYTE8 rx[17] = { 0 };
	size_t length = sizeof rx;
	U32 status = Ask(h, 0xF5, &FileID, 1, rx, &length);
	ADDITIONAL_FILE_SETTINGS *more = AdditionalFileSettings;

	memset(more, 0, sizeof *more);
	*FileType = rx[0];
	*CommMode = rx[1];
	*AccessRights = (unsigned short)FromLe(rx + 2, 2);
	if (rx[0] <= 1)
		more->eFileSize = FromLe(rx + 4, 3);
	else if (rx[0] == 2)
	{
		more->LowerLimit = (int)FromLe(rx + 4, 4);
		more->UpperLimit = (int)FromLe(rx + 8, 4);
		more->LimitedCredit = FromLe(rx + 12, 4);
		more->LimitedCreditEnabled = rx[16];
	}
	else
	{
		more->RecordSize = FromLe(rx + 4, 3);
		more->MaxNRecords = FromLe(rx + 7, 3);
		more->CurrNRecords = FromLe(rx + 10, 3);
	}
	return status;
}

U32 DFChangeFileSettings(DESFIRE *h, BYTE8 FileID, BYTE8 NewCommMode, unsigned short NewAccessRights)
{
	BYTE8 data[4] = { FileID, NewCommMode };
	Le(data + 2, NewAccessRights, 2);
	return Simple(h, 0x5F, data, 4);
}

U32 DFChangeFileSettings2(DESFIRE *h, BYTE8 FileID, BYTE8 CommEncrypted, BYTE8 NewCommMode,
	unsigned short NewAccessRights)
{
	BYTE8 data[1 + 8] = { FileID, NewCommMode };
	if (!CommEncrypted)
		return DFChangeFileSettings(h, FileID, NewCommMode, NewAccessRights);
	Le(data + 2, NewAccessRights, 2);
	Crc(data + 1, 3, data + 4);
	return Enciphered(h, 0x5F, data, 1, 5);
}

static U32 CreateDataFile(DESFIRE *h, BYTE8 command, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights,
	U32 FileSize)
{
	BYTE8 data[7] = { FileID, CommMode };
	Le(data + 2, AccessRights, 2);
	Le(data + 4, FileSize, 3);
	return Simple(h, command, data, 7);
}

U32 DFCreateStdDataFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights, U32 FileSize)
{
	return CreateDataFile(h, 0xCD, FileID, CommMode, AccessRights, FileSize);
}

U32 DFCreateBackupDataFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights, U32 FileSize)
{
	return CreateDataFile(h, 0xCB, FileID, CommMode, AccessRights, FileSize);
}

U32 DFCreateValueFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights, int LowerLimit,
	int UpperLimit, int InitialValue, BYTE8 LimitedCreditEnabled)
{
	BYTE8 data[17] = { FileID, CommMode };
	Le(data + 2, AccessRights, 2);
	Le(data + 4, (U32)LowerLimit, 4);
	Le(data + 8, (U32)UpperLimit, 4);
	Le(data + 12, (U32)InitialValue, 4);
	data[16] = LimitedCreditEnabled;
	return Simple(h, 0xCC, data, 17);
}

static U32 CreateRecordFile(DESFIRE *h, BYTE8 command, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights,
	U32 RecordSize, U32 MaxNRecords)
{
	BYTE8 data[10] = { FileID, CommMode };
	Le(data + 2, AccessRights, 2);
	Le(data + 4, RecordSize, 3);
	Le(data + 7, MaxNRecords, 3);
	return Simple(h, command, data, 10);
}

U32 DFCreateLinearRecordFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights, U32 RecordSize,
	U32 MaxNRecords)
{
	return CreateRecordFile(h, 0xC1, FileID, CommMode, AccessRights, RecordSize, MaxNRecords);
}

U32 DFCreateCyclicRecordFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, unsigned short AccessRights, U32 RecordSize,
	U32 MaxNRecords)
{
	return CreateRecordFile(h, 0xC0, FileID, CommMode, AccessRights, RecordSize, MaxNRecords);
}

U32 DFDeleteFile(DESFIRE *h, BYTE8 FileID)
{
	return Simple(h, 0xDF, &FileID, 1);
}

/* Read Data (BD) and Read Records (BB): file, offset, length */
static U32 Read(DESFIRE *h, BYTE8 command, BYTE8 FileID, U32 from, U32 count, BYTE8 *DataBuffer, U32 room,
	U32 *received)
{
	BYTE8 data[7] = { FileID };
	size_t length = room;
	U32 status;

	Le(data + 1, from, 3);
	Le(data + 4, count, 3);
	status = Ask(h, command, data, 7, DataBuffer, &length);
	*received = (U32)length;
	return status;
}

static U32 Write(DESFIRE *h, BYTE8 command, BYTE8 FileID, U32 FromOffset, U32 NbytesToWrite, const BYTE8 *DataBuffer)
{
	BYTE8 header[7] = { FileID };
	Le(header + 1, FromOffset, 3);
	Le(header + 4, NbytesToWrite, 3);
	return Command(h, command, header, 7, DataBuffer, NbytesToWrite, NULL, NULL);
}

U32 DFReadData(DESFIRE *h, BYTE8 FileID, U32 FromOffset, U32 NbytesToRead, BYTE8 *DataBuffer, U32 *NbytesRead)
{
	return Read(h, 0xBD, FileID, FromOffset, NbytesToRead, DataBuffer, NbytesToRead, NbytesRead);
}

U32 DFReadData2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, U32 FromOffset, U32 NbytesToRead, BYTE8 *DataBuffer,
	U32 *NbytesRead)
{
	return DFReadData(h, FileID, FromOffset, NbytesToRead, DataBuffer, NbytesRead);
}

U32 DFWriteData(DESFIRE *h, BYTE8 FileID, U32 FromOffset, U32 NbytesToWrite, const BYTE8 *DataBuffer)
{
	return Write(h, 0x3D, FileID, FromOffset, NbytesToWrite, DataBuffer);
}

U32 DFWriteData2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, U32 FromOffset, U32 NbytesToWrite, const BYTE8 *DataBuffer)
{
	return DFWriteData(h, FileID, FromOffset, NbytesToWrite, DataBuffer);
}

U32 DFReadFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, U32 StartAtPosition, U32 NUnits, U32 UnitSizeInbytes,
	BYTE8 *DataBuffer, U32 *NbytesRead)
{
	return Read(h, 0xBD, FileID, StartAtPosition * UnitSizeInbytes, NUnits * UnitSizeInbytes, DataBuffer,
		NUnits * UnitSizeInbytes, NbytesRead);
}

U32 DFWriteFile(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, U32 StartAtPosition, U32 NbytesToWrite,
	const BYTE8 *DataBuffer)
{
	return DFWriteData(h, FileID, StartAtPosition, NbytesToWrite, DataBuffer);
}

U32 DFGetValue(DESFIRE *h, BYTE8 FileID, int *Amount)
{
	BYTE8 rx[4] = { 0 };
	size_t length = sizeof rx;
	U32 status = Ask(h, 0x6C, &FileID, 1, rx, &length);
	*Amount = (int)FromLe(rx, 4);
	return status;
}

U32 DFGetValue2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, int *Amount)
{
	return DFGetValue(h, FileID, Amount);
}

U32 DFModifyValue(DESFIRE *h, BYTE8 CommandCode, BYTE8 FileID, BYTE8 CommMode, int Amount)
{
	BYTE8 data[5] = { FileID };
	Le(data + 1, (U32)Amount, 4);
	return Simple(h, CommandCode, data, 5);
}

U32 DFCredit(DESFIRE *h, BYTE8 FileID, int Amount) { return DFModifyValue(h, 0x0C, FileID, 0, Amount); }
U32 DFCredit2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, int Amount) { return DFCredit(h, FileID, Amount); }
U32 DFDebit(DESFIRE *h, BYTE8 FileID, int Amount) { return DFModifyValue(h, 0xDC, FileID, 0, Amount); }
U32 DFDebit2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, int Amount) { return DFDebit(h, FileID, Amount); }
U32 DFLimitedCredit(DESFIRE *h, BYTE8 FileID, int Amount) { return DFModifyValue(h, 0x1C, FileID, 0, Amount); }
U32 DFLimitedCredit2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, int Amount) { return DFLimitedCredit(h, FileID, Amount); }

U32 DFReadRecords(DESFIRE *h, BYTE8 FileID, U32 FromRecord, U32 NRecordsToRead, U32 RecordSize, BYTE8 *DataBuffer,
	U32 *NRecordsRead)
{
	U32 received = 0, status = Read(h, 0xBB, FileID, FromRecord, NRecordsToRead, DataBuffer,
		NRecordsToRead * RecordSize, &received);
	*NRecordsRead = RecordSize ? received / RecordSize : 0;
	return status;
}

U32 DFReadRecords2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, U32 FromRecord, U32 NRecordsToRead, U32 RecordSize,
	BYTE8 *DataBuffer, U32 *NRecordsRead)
{
	return DFReadRecords(h, FileID, FromRecord, NRecordsToRead, RecordSize, DataBuffer, NRecordsRead);
}

U32 DFWriteRecord(DESFIRE *h, BYTE8 FileID, U32 FromOffset, U32 NbytesToWrite, const BYTE8 *DataBuffer)
{
	return Write(h, 0x3B, FileID, FromOffset, NbytesToWrite, DataBuffer);
}

U32 DFWriteRecord2(DESFIRE *h, BYTE8 FileID, BYTE8 CommMode, U32 FromOffset, U32 NbytesToWrite,
	const BYTE8 *DataBuffer)
{
	return DFWriteRecord(h, FileID, FromOffset, NbytesToWrite, DataBuffer);
}

U32 DFClearRecordFile(DESFIRE *h, BYTE8 FileID)
{
	return Simple(h, 0xEB, &FileID, 1);
}

U32 DFCommitTransaction(DESFIRE *h)
{
	return Simple(h, 0xC7, NULL, 0);
}

U32 DFAbortTransaction(DESFIRE *h)
{
	return Simple(h, 0xA7, NULL, 0);
}
