/* Stands in for iomem.dll (the Evolis "Pebble" printer I/O library behind 067 EvolisPrinter.cs) on Linux: no printer
 * is reached; OpenPebble opens the named printer (an empty name opens none), and each command written to it is appended
 * as one line, "<printer> <command>" with control characters as \xNN, to /tmp/dalladex-iomem.log. Built by .ci/run as
 * /usr/local/lib/libiomem.so; Dalladex.Encoder.Devices.dll.config maps iomem.dll to it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define LOG "/tmp/dalladex-iomem.log"

typedef struct { char *printer; } PEBBLE;

/* Returns the printer's handle, or NULL when no printer is named */
void *OpenPebble(const char *driverName)
{
	PEBBLE *h;

	if (driverName == NULL || *driverName == 0 || (h = malloc(sizeof *h)) == NULL)
		return NULL;
	h->printer = strdup(driverName);
	return h;
}

int ClosePebble(void *hPrinter)
{
	PEBBLE *h = hPrinter;

	if (h == NULL)
		return 0;
	free(h->printer);
	free(h);
	return 1;
}

/* Sends nbBytes bytes of the command; false for no printer or a count longer than the command */
int WritePebble(void *hPrinter, const char *command, int nbBytes)
{
	PEBBLE *h = hPrinter;
	FILE *log;
	int i;

	if (h == NULL || command == NULL || nbBytes < 0 || (size_t)nbBytes > strlen(command))
		return 0;
	if ((log = fopen(LOG, "a")) == NULL)
		return 0;
	fprintf(log, "%s ", h->printer);
	for (i = 0; i < nbBytes; i++)
	{
		unsigned char c = (unsigned char)command[i];
		if (c < 0x20 || c == 0x7F || c == '\\')
			fprintf(log, "\\x%02X", c);
		else
			fputc(c, log);
	}
	fputc('\n', log);
	fclose(log);
	return 1;
}
