/* Stands in for HID OMNIKEY scardsyn.dll (the reader's synchronous API) on Linux: SCardCLICCTransmit hands the
 * command to the card through pcsc-lite as it is, since the stand-in reader has no secure channel of its own.
 * Built by .ci/run as /usr/local/lib/libscardsyn.so; Dalladex.Encoder.PCSC.dll.config maps scardsyn.dll to it. */
#include <stddef.h>
#include <winscard.h>

/* The lengths are Windows DWORDs (32-bit), as the P/Invoke declares them */
LONG SCardCLICCTransmit(SCARDHANDLE hCard, LPCBYTE pbSendBuffer, unsigned int cbSendLength, LPBYTE pbRecvBuffer,
	unsigned int *pcbRecvLength)
{
	DWORD protocol = 0, recvLength = *pcbRecvLength;
	LONG rv = SCardStatus(hCard, NULL, NULL, NULL, &protocol, NULL, NULL);

	if (rv == SCARD_S_SUCCESS)
		rv = SCardTransmit(hCard, protocol == SCARD_PROTOCOL_T0 ? SCARD_PCI_T0 : SCARD_PCI_T1, pbSendBuffer,
			cbSendLength, NULL, pbRecvBuffer, &recvLength);
	*pcbRecvLength = rv == SCARD_S_SUCCESS ? (unsigned int)recvLength : 0;
	return rv;
}
