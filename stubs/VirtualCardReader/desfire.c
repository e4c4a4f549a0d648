/* Stands in for a MIFARE DESFire card (MF3ICD40, 4 KB) in the stand-in reader (ifd-virtualcard.c) when its card file
 * begins with "DESFire": it answers the DESFire native commands wrapped in ISO 7816-4 APDUs (90 cmd 00 00 Lc data 00,
 * replies data 91 status) with the card's own status codes. The card file holds the PICC master key and key settings,
 * up to 28 applications with up to 14 DES/2K3DES keys and their key settings, and up to 16 standard data files an
 * application; a file holding only "DESFire" is a blank card (PICC master key 16 zero bytes, key settings 0F). The
 * authentication is the legacy three-pass one (0A); ChangeKey, ChangeKeySettings and ChangeFileSettings (unless its
 * change right is free) take their data enciphered with the session key; file data move plain. Other file types
 * (backup, value, record) are not kept: their commands get ILLEGAL_COMMAND_CODE. The file is read for every command
 * and written back on change. */
#include <stdio.h>
#include <string.h>
#include <openssl/rand.h>
#include <ifdhandler.h>
#include "../DESFireCpp/DESFireCrypto.h"

#define APPS 28
#define KEYS 14
#define FILES 16
#define MEMORY 4096
#define FRAME 59 /* reply bytes a frame */

#define OK 0x00
#define OUT_OF_EEPROM_ERROR 0x0E
#define ILLEGAL_COMMAND_CODE 0x1C
#define INTEGRITY_ERROR 0x1E
#define NO_SUCH_KEY 0x40
#define LENGTH_ERROR 0x7E
#define PERMISSION_DENIED 0x9D
#define PARAMETER_ERROR 0x9E
#define APPLICATION_NOT_FOUND 0xA0
#define AUTHENTICATION_ERROR 0xAE
#define ADDITIONAL_FRAME 0xAF
#define BOUNDARY_ERROR 0xBE
#define COUNT_ERROR 0xCE
#define DUPLICATE_ERROR 0xDE
#define EEPROM_ERROR 0xEE
#define FILE_NOT_FOUND 0xF0

typedef struct
{
	UCHAR Exists, Comm;
	unsigned short Rights; /* keys for read, write, read and write, change access rights: a nibble each, high first */
	DWORD Size, Offset; /* the file's bytes: Memory[Offset] on */
} DATAFILE;

typedef struct
{
	UCHAR Aid[3], Settings, KeyCount, Keys[KEYS][16]; /* no keys: no application */
	DATAFILE Files[FILES];
} APPLICATION;

typedef struct
{
	char Mark[7];
	UCHAR Production[14]; /* UID, batch number, production week and year */
	APPLICATION Apps[1 + APPS]; /* Apps[0]: the PICC level */
	DWORD Used;
	UCHAR Memory[MEMORY];
} CARD;

/* ATR of a contactless ISO 14443-4 card as PC/SC part 3 builds it */
const UCHAR DesfireAtr[6] = { 0x3B, 0x81, 0x80, 0x01, 0x80, 0x80 };
/* a blank card's UID, batch number, production week and year */
static const UCHAR Blank[14] = { 0x04, 0x52, 0x7A, 0x1C, 0x33, 0x2B, 0x80, 0xBA, 0x34, 0x15, 0x52, 0x70, 0x12, 0x08 };
/* hardware and software: NXP, DESFire, 4 KB, hardware 0.2, software 0.6 */
static const UCHAR Version[14] = { 0x04, 0x01, 0x01, 0x00, 0x02, 0x18, 0x05, 0x04, 0x01, 0x01, 0x00, 0x06, 0x18, 0x05 };
static const char *Path;
static CARD Card;
static int Selected, Auth = -1, Authenticating; /* the application (0: the PICC) and the key authenticated in it */
static UCHAR Key[16], RndB[8], Session[16];
static UCHAR Pending; /* what an additional frame continues: 0A authentication, 3D data to write, AF reply */
static UCHAR Data[MEMORY];
static DWORD Length, At, Frame, Target; /* of the reply or of the data to write; Target: where in Memory */

/* Reads the card file; 1 when it holds a DESFire card. A file holding only the mark is a blank card. */
int DesfireLoad(const char *path)
{
	FILE *file = fopen(path, "rb");
	size_t length = file ? fread(&Card, 1, sizeof Card, file) : 0;
	if (file)
		fclose(file);
	Path = path;
	if (length < sizeof Card.Mark || memcmp(Card.Mark, "DESFire", sizeof Card.Mark) != 0)
		return 0;
	if (length < sizeof Card)
	{
		memset(Card.Production, 0, sizeof Card - sizeof Card.Mark);
		memcpy(Card.Production, Blank, sizeof Blank);
		Card.Apps[0].Settings = 0x0F;
		Card.Apps[0].KeyCount = 1;
	}
	return 1;
}

/* Powering the card ends any authentication and selects the PICC */
void DesfireReset(void)
{
	Selected = Pending = 0;
	Auth = -1;
}

static UCHAR Saved(void)
{
	FILE *file = fopen(Path, "wb");
	int saved = file && fwrite(&Card, 1, sizeof Card, file) == sizeof Card;
	if (file)
		fclose(file);
	return saved ? OK : EEPROM_ERROR;
}

static DWORD Le(const UCHAR *in, int bytes)
{
	DWORD value = 0;
	while (bytes-- > 0)
		value = value << 8 | in[bytes];
	return value;
}

static int Find(const UCHAR *aid)
{
	int i;
	for (i = 0; i <= APPS; i++)
		if (Card.Apps[i].KeyCount && memcmp(Card.Apps[i].Aid, aid, 3) == 0)
			return i;
	return -1;
}

/* Deciphers a cryptogram from the reader with the session key and checks the CRC16 over its first n bytes */
static int Plain(const UCHAR *data, DWORD length, UCHAR *plain, DWORD n)
{
	UCHAR crc[2];
	memcpy(plain, data, length);
	Chain(Session, plain, length, 1, 0);
	Crc(plain, n, crc);
	return memcmp(crc, plain + n, 2) == 0;
}

/* A file access that either of two key rights gives: free (E), the authenticated key's, or never (F) */
static UCHAR Access(int right, int other)
{
	if (right == 0xE || other == 0xE || right == Auth || other == Auth)
		return OK;
	return right == 0xF && other == 0xF ? PERMISSION_DENIED : AUTHENTICATION_ERROR;
}

/* The next frame of the reply, AF while more follow (Get Version's third frame carries 14 bytes) */
static UCHAR Next(UCHAR *out, DWORD *n)
{
	if (Frame == 7 && At == 14)
		Frame = 14;
	*n = Length - At < Frame ? Length - At : Frame;
	memcpy(out, Data + At, *n);
	At += *n;
	Pending = At < Length ? ADDITIONAL_FRAME : 0;
	return Pending ? ADDITIONAL_FRAME : OK;
}

static UCHAR Reply(UCHAR *out, DWORD *n, DWORD frame)
{
	At = 0;
	Frame = frame;
	return Next(out, n);
}

/* Takes a frame of the data to write: AF while more are due, then writes them */
static UCHAR Receive(const UCHAR *data, DWORD lc)
{
	if (At + lc > Length)
		return LENGTH_ERROR;
	memcpy(Data + At, data, lc);
	At += lc;
	Pending = At < Length ? 0x3D : 0;
	if (Pending)
		return ADDITIONAL_FRAME;
	memcpy(Card.Memory + Target, Data, Length);
	return Saved();
}

/* The second pass of the authentication: the reader's RndA and RndB' deciphered; the card answers RndA' */
static UCHAR Authenticate(const UCHAR *data, DWORD lc, UCHAR *out, DWORD *n)
{
	UCHAR token[16], rndB[8];
	if (lc != 16)
		return LENGTH_ERROR;
	memcpy(token, data, 16);
	Chain(Key, token, 16, 1, 0);
	Rotate(rndB, RndB);
	if (memcmp(token + 8, rndB, 8) != 0)
		return AUTHENTICATION_ERROR;
	SessionKey(Key, token, RndB, Session);
	Auth = Authenticating;
	Rotate(out, token);
	Chain(Key, out, 8, 1, 1);
	*n = 8;
	return OK;
}

static UCHAR Command(UCHAR ins, const UCHAR *data, DWORD lc, UCHAR *out, DWORD *n)
{
	APPLICATION *app = &Card.Apps[Selected];
	DATAFILE *file = lc > 0 && data[0] < FILES && app->Files[data[0]].Exists ? &app->Files[data[0]] : NULL;
	UCHAR pending = Pending, plain[24], status;
	DWORD offset = lc >= 7 ? Le(data + 1, 3) : 0, count = lc >= 7 ? Le(data + 4, 3) : 0;
	int i;

	Pending = 0;
	switch (ins)
	{
	case ADDITIONAL_FRAME:
		if (pending == 0x0A)
			return Authenticate(data, lc, out, n);
		if (pending == 0x3D)
			return Receive(data, lc);
		return pending == ADDITIONAL_FRAME ? Next(out, n) : ILLEGAL_COMMAND_CODE;
	case 0x0A: /* Authenticate: the card's RndB enciphered */
		if (lc != 1)
			return LENGTH_ERROR;
		if (data[0] >= app->KeyCount)
			return NO_SUCH_KEY;
		Auth = -1;
		Authenticating = data[0];
		memcpy(Key, app->Keys[data[0]], 16);
		RAND_bytes(RndB, 8);
		memcpy(out, RndB, 8);
		Chain(Key, out, 8, 1, 1);
		*n = 8;
		Pending = 0x0A;
		return ADDITIONAL_FRAME;
	case 0x54: /* Change Key Settings: the settings and their CRC enciphered */
		if (lc != 8)
			return LENGTH_ERROR;
		if (Auth != 0)
			return AUTHENTICATION_ERROR;
		if (!(app->Settings & 0x08))
			return PERMISSION_DENIED;
		if (!Plain(data, 8, plain, 1))
			return INTEGRITY_ERROR;
		app->Settings = plain[0];
		return Saved();
	case 0x45: /* Get Key Settings */
		if (lc != 0)
			return LENGTH_ERROR;
		if (!(app->Settings & 0x02) && Auth != 0)
			return AUTHENTICATION_ERROR;
		out[0] = app->Settings;
		out[1] = app->KeyCount;
		*n = 2;
		return OK;
	case 0xC4: /* Change Key: key number, then the new key and its CRC enciphered, or for another key than the
		authenticated one the new key XOR the old one, its CRC and the new key's CRC */
		if (lc != 25)
			return LENGTH_ERROR;
		if (data[0] >= app->KeyCount)
			return NO_SUCH_KEY;
		i = data[0] == 0 ? (app->Settings & 0x01 ? 0 : 0xF) : app->Settings >> 4; /* the key that may change it */
		if (i == 0xF)
			return PERMISSION_DENIED;
		if (Auth != (i == 0xE ? data[0] : i))
			return AUTHENTICATION_ERROR;
		if (!Plain(data + 1, 24, plain, 16))
			return INTEGRITY_ERROR;
		if (data[0] != Auth)
		{
			for (i = 0; i < 16; i++)
				plain[i] ^= app->Keys[data[0]][i];
			Crc(plain, 16, plain + 16);
			if (memcmp(plain + 16, plain + 18, 2) != 0)
				return INTEGRITY_ERROR;
		}
		memcpy(app->Keys[data[0]], plain, 16);
		if (data[0] == Auth)
			Auth = -1;
		return Saved();
	case 0x64: /* Get Key Version: the key's version, in the low bits of its first 8 bytes */
		if (lc != 1)
			return LENGTH_ERROR;
		if (data[0] >= app->KeyCount)
			return NO_SUCH_KEY;
		for (out[0] = 0, i = 0; i < 8; i++)
			out[0] |= (app->Keys[data[0]][i] & 1) << (7 - i);
		*n = 1;
		return OK;
	case 0xCA: /* Create Application: AID, key settings, number of keys */
		if (lc != 5)
			return LENGTH_ERROR;
		if (Selected != 0)
			return PERMISSION_DENIED;
		if (!(app->Settings & 0x04) && Auth != 0)
			return AUTHENTICATION_ERROR;
		if (data[4] < 1 || data[4] > KEYS)
			return PARAMETER_ERROR;
		if (Find(data) >= 0)
			return DUPLICATE_ERROR;
		for (i = 1; i <= APPS && Card.Apps[i].KeyCount; i++)
			;
		if (i > APPS)
			return COUNT_ERROR;
		memset(&Card.Apps[i], 0, sizeof Card.Apps[i]);
		memcpy(Card.Apps[i].Aid, data, 3);
		Card.Apps[i].Settings = data[3];
		Card.Apps[i].KeyCount = data[4];
		return Saved();
	case 0xDA: /* Delete Application: with the PICC master key, or its own master key where the PICC allows */
		if (lc != 3)
			return LENGTH_ERROR;
		i = Find(data);
		if (i <= 0)
			return APPLICATION_NOT_FOUND;
		if (Auth != 0 || (Selected != 0 && (Selected != i || !(Card.Apps[0].Settings & 0x04))))
			return AUTHENTICATION_ERROR;
		Card.Apps[i].KeyCount = 0;
		if (Selected == i)
			DesfireReset();
		return Saved();
	case 0x6A: /* Get Application IDs */
		if (lc != 0)
			return LENGTH_ERROR;
		if (!(Card.Apps[0].Settings & 0x02) && (Selected != 0 || Auth != 0))
			return AUTHENTICATION_ERROR;
		for (Length = 0, i = 1; i <= APPS; i++)
			if (Card.Apps[i].KeyCount)
			{
				memcpy(Data + Length, Card.Apps[i].Aid, 3);
				Length += 3;
			}
		return Reply(out, n, 57);
	case 0x5A: /* Select Application */
		if (lc != 3)
			return LENGTH_ERROR;
		Auth = -1;
		i = Find(data);
		if (i < 0)
			return APPLICATION_NOT_FOUND;
		Selected = i;
		return OK;
	case 0xFC: /* Format PICC: with the PICC master key; the memory comes free again */
		if (lc != 0)
			return LENGTH_ERROR;
		if (Selected != 0 || Auth != 0)
			return AUTHENTICATION_ERROR;
		memset(Card.Apps + 1, 0, APPS * sizeof *Card.Apps);
		Card.Used = 0;
		return Saved();
	case 0x60: /* Get Version */
		memcpy(Data, Version, sizeof Version);
		memcpy(Data + sizeof Version, Card.Production, sizeof Card.Production);
		Length = sizeof Version + sizeof Card.Production;
		return Reply(out, n, 7);
	case 0x6F: /* Get File IDs */
		if (!(app->Settings & 0x02) && Auth != 0)
			return AUTHENTICATION_ERROR;
		for (*n = 0, i = 0; i < FILES; i++)
			if (app->Files[i].Exists)
				out[(*n)++] = (UCHAR)i;
		return OK;
	case 0xF5: /* Get File Settings: type (standard data), communication, access rights, size */
		if (lc != 1)
			return LENGTH_ERROR;
		if (!(app->Settings & 0x02) && Auth != 0)
			return AUTHENTICATION_ERROR;
		if (!file)
			return FILE_NOT_FOUND;
		out[0] = 0;
		out[1] = file->Comm;
		for (i = 0; i < 2; i++)
			out[2 + i] = (UCHAR)(file->Rights >> 8 * i);
		for (i = 0; i < 3; i++)
			out[4 + i] = (UCHAR)(file->Size >> 8 * i);
		*n = 7;
		return OK;
	case 0x5F: /* Change File Settings: communication and access rights, plain where the change right is free */
		if (!file)
			return FILE_NOT_FOUND;
		i = file->Rights & 0x0F;
		if (i == 0xF)
			return PERMISSION_DENIED;
		if (i != 0xE && Auth != i)
			return AUTHENTICATION_ERROR;
		if (lc != (i == 0xE ? 4u : 9u))
			return LENGTH_ERROR;
		if (i == 0xE)
			memcpy(plain, data + 1, 3);
		else if (!Plain(data + 1, 8, plain, 3))
			return INTEGRITY_ERROR;
		file->Comm = plain[0];
		file->Rights = (unsigned short)Le(plain + 1, 2);
		return Saved();
	case 0xCD: /* Create Std Data File: file, communication, access rights, size; the memory goes in 32-byte blocks */
		if (lc != 7)
			return LENGTH_ERROR;
		if (Selected == 0)
			return PERMISSION_DENIED;
		if (!(app->Settings & 0x04) && Auth != 0)
			return AUTHENTICATION_ERROR;
		if (data[0] >= FILES)
			return PARAMETER_ERROR;
		if (file)
			return DUPLICATE_ERROR;
		if (Card.Used + (count + 31) / 32 * 32 > MEMORY)
			return OUT_OF_EEPROM_ERROR;
		file = &app->Files[data[0]];
		file->Exists = 1;
		file->Comm = data[1];
		file->Rights = (unsigned short)Le(data + 2, 2);
		file->Size = count;
		file->Offset = Card.Used;
		memset(Card.Memory + Card.Used, 0, (count + 31) / 32 * 32);
		Card.Used += (count + 31) / 32 * 32;
		return Saved();
	case 0xDF: /* Delete File: its memory stays taken until Format PICC */
		if (lc != 1)
			return LENGTH_ERROR;
		if (!(app->Settings & 0x04) && Auth != 0)
			return AUTHENTICATION_ERROR;
		if (!file)
			return FILE_NOT_FOUND;
		file->Exists = 0;
		return Saved();
	case 0xBD: /* Read Data: file, offset, length (0: to the end) */
	case 0x3D: /* Write Data: file, offset, length, the data over as many frames as needed */
		if (lc < 7 || (ins == 0xBD && lc != 7))
			return LENGTH_ERROR;
		if (!file)
			return FILE_NOT_FOUND;
		status = Access(file->Rights >> (ins == 0xBD ? 12 : 8) & 0x0F, file->Rights >> 4 & 0x0F);
		if (status != OK)
			return status;
		if (count == 0 && ins == 0xBD && offset < file->Size)
			count = file->Size - offset;
		if (offset + count > file->Size)
			return BOUNDARY_ERROR;
		Length = count;
		if (ins == 0x3D)
		{
			At = 0;
			Target = file->Offset + offset;
			return Receive(data + 7, lc - 7);
		}
		memcpy(Data, Card.Memory + file->Offset + offset, count);
		return Reply(out, n, FRAME);
	case 0xC7: /* Commit Transaction and Abort Transaction: standard data files are written at once */
	case 0xA7:
		return OK;
	default:
		return ILLEGAL_COMMAND_CODE;
	}
}

/* Answers a DESFire command (CLA 90) on the card that DesfireLoad read: its data and 91 status; an error ends the
 * authentication */
DWORD Desfire(UCHAR ins, const UCHAR *data, DWORD lc, PUCHAR rx)
{
	DWORD n = 0;
	UCHAR status = Command(ins, data, lc, rx, &n);
	if (status != OK && status != ADDITIONAL_FRAME)
		Auth = -1;
	rx[n] = 0x91;
	rx[n + 1] = status;
	return n + 2;
}
