/* Stands in for the legacy MIFARE DESFire (MF3ICD40) cryptography that both ends do, DESFireCpp.dll (DESFireCpp.c) and
 * the stand-in reader's DESFire card (stubs/VirtualCardReader/desfire.c): DES/2K3DES block chaining with OpenSSL's
 * libcrypto, the session key of an authentication, and the CRC16 that the cryptograms carry. */
#include <string.h>
#include <openssl/evp.h>

/* Ciphers n bytes (whole 8-byte blocks) with a 16-byte key (DES when both halves are the same, else 2K3DES), each block
 * chained to the cryptogram before it from a zero start: XORed before the cipher on the sending side, after it on the
 * receiving side. The card only enciphers and the reader's side only deciphers, both ways. */
static void Chain(const unsigned char *key, unsigned char *data, size_t n, int encipher, int sending)
{
	unsigned char previous[8] = { 0 }, cryptogram[8];
	EVP_CIPHER_CTX *context = EVP_CIPHER_CTX_new();
	size_t at, i;
	int length;

	EVP_CipherInit_ex(context, EVP_des_ede_ecb(), NULL, key, NULL, encipher);
	EVP_CIPHER_CTX_set_padding(context, 0);
	for (at = 0; at < n; at += 8)
	{
		memcpy(cryptogram, data + at, 8);
		for (i = 0; i < 8 && sending; i++)
			data[at + i] ^= previous[i];
		EVP_CipherUpdate(context, data + at, &length, data + at, 8);
		for (i = 0; i < 8 && !sending; i++)
			data[at + i] ^= previous[i];
		memcpy(previous, sending ? data + at : cryptogram, 8);
	}
	EVP_CIPHER_CTX_free(context);
}

/* RndA' and RndB' of the authentication: the 8 bytes turned left by one */
static void Rotate(unsigned char *out, const unsigned char *in)
{
	memcpy(out, in + 1, 7);
	out[7] = in[0];
}

/* The session key: RndA 0-3 and RndB 0-3, then RndA 4-7 and RndB 4-7 for a 2K3DES key (a DES key's first half again) */
static void SessionKey(const unsigned char *key, const unsigned char *rndA, const unsigned char *rndB,
	unsigned char *session)
{
	int des = memcmp(key, key + 8, 8) == 0;
	memcpy(session, rndA, 4);
	memcpy(session + 4, rndB, 4);
	memcpy(session + 8, des ? rndA : rndA + 4, 4);
	memcpy(session + 12, des ? rndB : rndB + 4, 4);
}

/* The CRC16 of ISO 14443-3 type A over n bytes, put in crc low byte first */
static void Crc(const unsigned char *data, size_t n, unsigned char *crc)
{
	unsigned value = 0x6363, bit;
	size_t i;
	for (i = 0; i < n; i++)
		for (value ^= data[i], bit = 0; bit < 8; bit++)
			value = value & 1 ? (value >> 1) ^ 0x8408 : value >> 1;
	crc[0] = (unsigned char)value;
	crc[1] = (unsigned char)(value >> 8);
}
