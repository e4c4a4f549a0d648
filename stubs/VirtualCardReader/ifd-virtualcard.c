/* Stands in for a contactless PC/SC reader holding a MIFARE Classic 1K card: a pcscd reader driver (IFD handler)
 * that answers the PC/SC storage-card APDUs (PC/SC part 3: FF CA get UID, FF 82 load key, FF 86 general
 * authenticate, FF B0 read binary, FF D6 update binary) and the ATR attribute on a card image file of 64 blocks of
 * 16 bytes, named by DEVICENAME image:<file> in reader.conf. The card is in the reader while that file exists; the
 * file is read for every APDU and written back on update. A card file that begins with "DESFire" holds a MIFARE
 * DESFire card instead (desfire.c). */
#include <stdio.h>
#include <string.h>
#include <ifdhandler.h>
#include <reader.h>

#define BLOCK 16
#define BLOCKS 64

/* ATR of a MIFARE Classic 1K card as PC/SC part 3 builds it */
static const UCHAR CardAtr[] = { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00,
	0x01, 0x00, 0x00, 0x00, 0x00, 0x6A };
static char ImagePath[FILENAME_MAX];
static UCHAR ReaderKeys[2][6];
static int KeyLoaded[2];
static int AuthenticatedSector = -1;

int DesfireLoad(const char *path);
void DesfireReset(void);
DWORD Desfire(UCHAR ins, const UCHAR *data, DWORD lc, PUCHAR rx);
extern const UCHAR DesfireAtr[6];

static int ReadImage(UCHAR *image)
{
	FILE *file = fopen(ImagePath, "rb");
	size_t length = file ? fread(image, 1, BLOCK * BLOCKS, file) : 0;
	if (file)
		fclose(file);
	return length == BLOCK * BLOCKS;
}

static DWORD Status(PUCHAR rx, DWORD length, UCHAR sw1, UCHAR sw2)
{
	rx[length] = sw1;
	rx[length + 1] = sw2;
	return length + 2;
}

/* A command that reaches beyond the authenticated sector is refused */
static int InSector(int block, DWORD length)
{
	return block / 4 == AuthenticatedSector && (block * BLOCK + length - 1) / (4 * BLOCK) == AuthenticatedSector;
}

static DWORD Process(const UCHAR *apdu, DWORD length, PUCHAR rx)
{
	UCHAR image[BLOCK * BLOCKS];
	DWORD lc = length > 5 ? apdu[4] : 0;
	DWORD le = length == 5 ? apdu[4] : length > 5 + lc ? apdu[5 + lc] : 0;
	const UCHAR *data = apdu + 5;
	int block = apdu[3], i;
	FILE *file;

	if (length < 5 + lc)
		return Status(rx, 0, 0x67, 0x00);
	if (DesfireLoad(ImagePath))
		return apdu[0] == 0x90 ? Desfire(apdu[1], data, lc, rx) : Status(rx, 0, 0x6E, 0x00);
	if (apdu[0] != 0xFF)
		return Status(rx, 0, 0x6E, 0x00);
	if (!ReadImage(image))
		return Status(rx, 0, 0x64, 0x00);
	switch (apdu[1])
	{
	case 0xCA: /* get data: P1 00 = UID */
		if (apdu[2] != 0x00)
			return Status(rx, 0, 0x6A, 0x81);
		memcpy(rx, image, 4);
		return Status(rx, 4, 0x90, 0x00);
	case 0x82: /* load key into the reader's volatile key slot P2 */
		if (block >= 2)
			return Status(rx, 0, 0x69, 0x88);
		if (lc != 6)
			return Status(rx, 0, 0x69, 0x89);
		memcpy(ReaderKeys[block], data, 6);
		KeyLoaded[block] = 1;
		return Status(rx, 0, 0x90, 0x00);
	case 0x86: /* general authenticate: 01 00 block keytype keynumber */
		if (lc != 5 || data[0] != 0x01 || data[2] >= BLOCKS)
			return Status(rx, 0, 0x63, 0x00);
		if (data[3] != 0x60 && data[3] != 0x61)
			return Status(rx, 0, 0x69, 0x86);
		if (data[4] >= 2 || !KeyLoaded[data[4]])
			return Status(rx, 0, 0x69, 0x88);
		AuthenticatedSector = -1;
		i = (data[2] / 4 * 4 + 3) * BLOCK + (data[3] == 0x60 ? 0 : 10);
		if (memcmp(image + i, ReaderKeys[data[4]], 6) != 0)
			return Status(rx, 0, 0x63, 0x00);
		AuthenticatedSector = data[2] / 4;
		return Status(rx, 0, 0x90, 0x00);
	case 0xB0: /* read binary */
		if (le == 0)
			le = BLOCK;
		if (apdu[2] != 0x00 || block * BLOCK + le > sizeof image)
			return Status(rx, 0, 0x6B, 0x00);
		if (!InSector(block, le))
			return Status(rx, 0, 0x69, 0x82);
		memcpy(rx, image + block * BLOCK, le);
		for (i = block; i * BLOCK < block * BLOCK + (int)le; i++)
			if (i % 4 == 3)
				memset(rx + (i - block) * BLOCK, 0, 6); /* key A never reads back */
		return Status(rx, le, 0x90, 0x00);
	case 0xD6: /* update binary: whole blocks */
		if (apdu[2] != 0x00 || lc == 0 || lc % BLOCK != 0 || block * BLOCK + lc > sizeof image)
			return Status(rx, 0, 0x6B, 0x00);
		if (!InSector(block, lc))
			return Status(rx, 0, 0x69, 0x82);
		if (block == 0)
			return Status(rx, 0, 0x69, 0x86); /* manufacturer block */
		memcpy(image + block * BLOCK, data, lc);
		file = fopen(ImagePath, "wb");
		if (!file || fwrite(image, 1, sizeof image, file) != sizeof image)
			block = -1;
		if (file)
			fclose(file);
		return block < 0 ? Status(rx, 0, 0x65, 0x81) : Status(rx, 0, 0x90, 0x00);
	default:
		return Status(rx, 0, 0x6D, 0x00);
	}
}

/* Puts the ATR of the card in the reader and returns its length */
static DWORD PutAtr(PUCHAR atr)
{
	int desfire = DesfireLoad(ImagePath);
	memcpy(atr, desfire ? DesfireAtr : CardAtr, desfire ? sizeof DesfireAtr : sizeof CardAtr);
	return desfire ? sizeof DesfireAtr : sizeof CardAtr;
}

RESPONSECODE IFDHCreateChannelByName(DWORD Lun, LPSTR DeviceName)
{
	snprintf(ImagePath, sizeof ImagePath, "%s", strchr(DeviceName, ':') ? strchr(DeviceName, ':') + 1 : DeviceName);
	return IFD_SUCCESS;
}

RESPONSECODE IFDHCreateChannel(DWORD Lun, DWORD Channel)
{
	return IFD_COMMUNICATION_ERROR;
}

RESPONSECODE IFDHCloseChannel(DWORD Lun)
{
	return IFD_SUCCESS;
}

RESPONSECODE IFDHGetCapabilities(DWORD Lun, DWORD Tag, PDWORD Length, PUCHAR Value)
{
	switch (Tag)
	{
	case TAG_IFD_ATR:
	case SCARD_ATTR_ATR_STRING:
		if (IFDHICCPresence(Lun) != IFD_ICC_PRESENT)
			return IFD_ICC_NOT_PRESENT;
		if (*Length < sizeof CardAtr)
			return IFD_ERROR_INSUFFICIENT_BUFFER;
		*Length = PutAtr(Value);
		return IFD_SUCCESS;
	case TAG_IFD_SLOTS_NUMBER:
	case TAG_IFD_SIMULTANEOUS_ACCESS:
		*Length = 1;
		Value[0] = 1;
		return IFD_SUCCESS;
	default:
		return IFD_ERROR_TAG;
	}
}

RESPONSECODE IFDHSetCapabilities(DWORD Lun, DWORD Tag, DWORD Length, PUCHAR Value)
{
	return IFD_NOT_SUPPORTED;
}

RESPONSECODE IFDHSetProtocolParameters(DWORD Lun, DWORD Protocol, UCHAR Flags, UCHAR PTS1, UCHAR PTS2, UCHAR PTS3)
{
	return IFD_SUCCESS;
}

RESPONSECODE IFDHPowerICC(DWORD Lun, DWORD Action, PUCHAR Atr, PDWORD AtrLength)
{
	AuthenticatedSector = -1;
	DesfireReset();
	if (Action == IFD_POWER_DOWN)
	{
		*AtrLength = 0;
		return IFD_SUCCESS;
	}
	if (IFDHICCPresence(Lun) != IFD_ICC_PRESENT)
		return IFD_ERROR_POWER_ACTION;
	*AtrLength = PutAtr(Atr);
	return IFD_SUCCESS;
}

RESPONSECODE IFDHTransmitToICC(DWORD Lun, SCARD_IO_HEADER SendPci, PUCHAR TxBuffer, DWORD TxLength, PUCHAR RxBuffer,
	PDWORD RxLength, PSCARD_IO_HEADER RecvPci)
{
	UCHAR rx[BLOCK * BLOCKS + 2];
	DWORD length = TxLength < 4 ? Status(rx, 0, 0x67, 0x00) : Process(TxBuffer, TxLength, rx);
	if (length > *RxLength)
		return IFD_COMMUNICATION_ERROR;
	memcpy(RxBuffer, rx, length);
	*RxLength = length;
	return IFD_SUCCESS;
}

RESPONSECODE IFDHControl(DWORD Lun, DWORD dwControlCode, PUCHAR TxBuffer, DWORD TxLength, PUCHAR RxBuffer,
	DWORD RxLength, LPDWORD pdwBytesReturned)
{
	*pdwBytesReturned = 0;
	return IFD_ERROR_NOT_SUPPORTED;
}

RESPONSECODE IFDHICCPresence(DWORD Lun)
{
	FILE *file = fopen(ImagePath, "rb");
	if (!file)
		return IFD_ICC_NOT_PRESENT;
	fclose(file);
	return IFD_ICC_PRESENT;
}
