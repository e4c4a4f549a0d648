/* Stands in for the Toppan CP500's Windows side on Linux: CP500Extensions.dll's SetUV, and the kernel32 and gdi32 calls
 * that reach the printer driver (GlobalLock/GlobalUnlock of the DEVMODE handle, ExtEscape PASSTHROUGH). There is no UV
 * panel or stripe encoder here: each SetUV and PASSTHROUGH is appended as one line to /tmp/dalladex-cp500.log. Built by
 * .ci/run as /usr/local/lib/libCP500Extensions.so; the dll.config files of 002 and 067 map the Windows names to it. */
#include <stdio.h>
#include <stdint.h>

#define LOG "/tmp/dalladex-cp500.log"
#define PASSTHROUGH 19

/* Global memory here is plain memory: a handle is its address */
void *GlobalLock(void *handle) { return handle; }
int GlobalUnlock(void *handle) { (void)handle; return 0; }

/* Writes UTF-16 text (Mono's LPWStr) as UTF-8 */
static void WriteUtf16(FILE *out, const uint16_t *text, char *utf8, size_t size)
{
	size_t n = 0;
	for (; text != NULL && *text != 0 && n + 4 < size; text++)
	{
		uint32_t c = *text;
		if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
		if (c < 0x80) utf8[n++] = (char)c;
		else if (c < 0x800) { utf8[n++] = (char)(0xC0 | c >> 6); utf8[n++] = (char)(0x80 | (c & 0x3F)); }
		else if (c < 0x10000) { utf8[n++] = (char)(0xE0 | c >> 12); utf8[n++] = (char)(0x80 | (c >> 6 & 0x3F)); utf8[n++] = (char)(0x80 | (c & 0x3F)); }
		else { utf8[n++] = (char)(0xF0 | c >> 18); utf8[n++] = (char)(0x80 | (c >> 12 & 0x3F)); utf8[n++] = (char)(0x80 | (c >> 6 & 0x3F)); utf8[n++] = (char)(0x80 | (c & 0x3F)); }
	}
	utf8[n] = 0;
	if (out != NULL) fputs(utf8, out);
}

/* Takes the UV image of one side (1 front, 2 back) into the DEVMODE; returns the DEVMODE, or NULL when the image cannot
 * be read */
void *SetUV(void *devmode, int side, const uint16_t *fileName, short x, short y, int isMonochrome)
{
	char path[4096];
	long bytes = -1;
	FILE *image, *log;

	WriteUtf16(NULL, fileName, path, sizeof path);
	if ((image = fopen(path, "rb")) != NULL)
	{
		fseek(image, 0, SEEK_END);
		bytes = ftell(image);
		fclose(image);
	}
	if ((log = fopen(LOG, "a")) == NULL)
		return NULL;
	fprintf(log, "SetUV side=%d x=%d y=%d monochrome=%d devmode=%s bytes=%ld file=%s\n", side, x, y, isMonochrome,
		devmode != NULL ? "yes" : "none", bytes, path);
	fclose(log);
	return bytes < 0 ? NULL : devmode;
}

/* Only PASSTHROUGH is known: its input is a 16-bit byte count, then the bytes for the printer. Returns the count sent,
 * 0 for an escape it does not know, -1 for a malformed input */
int ExtEscape(void *hdc, int escape, int inputLength, const unsigned char *input, int outputLength, void *output)
{
	unsigned count;
	FILE *log;

	(void)outputLength; (void)output;
	if (escape != PASSTHROUGH)
		return 0;
	if (hdc == NULL || input == NULL || inputLength < 2 || (count = input[0] | input[1] << 8) > (unsigned)inputLength - 2)
		return -1;
	if ((log = fopen(LOG, "a")) == NULL)
		return -1;
	fputs("PASSTHROUGH ", log);
	fwrite(input + 2, 1, count, log);
	fputc('\n', log);
	fclose(log);
	return (int)count;
}
