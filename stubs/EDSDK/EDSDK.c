/* Stands in for Canon's EDSDK.dll (the EOS camera SDK behind 016 DrateVo) on Linux: the one camera is the image file
 * that the environment variable DALLADEX_CAMERA_IMAGE names (none when it is unset or unreadable). Its live view and
 * every picture it takes are that file's bytes: TakePicture hands a directory item to the object event handler
 * (DirItemRequestTransfer), and EdsDownload copies the file into the stream given. Only the functions that 016 calls.
 * Built by .ci/run as /usr/local/lib/libEDSDK.so; DrateVo.dll.config maps EDSDK.dll to it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EDS_ERR_OK 0x00000000
#define EDS_ERR_INTERNAL_ERROR 0x00000002
#define EDS_ERR_NOT_SUPPORTED 0x00000007
#define EDS_ERR_FILE_OPEN_ERROR 0x00000022
#define EDS_ERR_INVALID_HANDLE 0x00000061
#define EDS_ERR_INVALID_PARAMETER 0x00000060
#define EDS_ERR_INVALID_INDEX 0x00000063
#define EDS_ERR_DEVICE_NOT_FOUND 0x00000080
#define EDS_ERR_SESSION_NOT_OPEN 0x00002003
#define EDS_ERR_OBJECT_NOTREADY 0x0000A102

#define kEdsPropID_SaveTo 0x0000000b
#define kEdsPropID_Evf_OutputDevice 0x00000500
#define kEdsSaveTo_Camera 1
#define kEdsEvfOutputDevice_PC 2
#define kEdsCameraCommand_TakePicture 0x00000000
#define kEdsObjectEvent_All 0x00000200
#define kEdsObjectEvent_DirItemRequestTransfer 0x00000208
#define EDS_MAX_NAME 256

typedef unsigned int EdsError;
typedef EdsError (*EdsObjectEventHandler)(unsigned int inEvent, void *inRef, void *inContext);
typedef EdsError (*EdsPropertyEventHandler)(unsigned int inEvent, unsigned int inPropertyID, unsigned int inParam, void *inContext);
typedef EdsError (*EdsStateEventHandler)(unsigned int inEvent, unsigned int inEventData, void *inContext);

typedef struct { char szPortName[EDS_MAX_NAME]; char szDeviceDescription[EDS_MAX_NAME]; unsigned int deviceSubType; unsigned int reserved; } EdsDeviceInfo;
typedef struct { unsigned int size; int isFolder; unsigned int groupID; unsigned int option; char szFileName[EDS_MAX_NAME]; unsigned int format; unsigned int dateTime; } EdsDirectoryItemInfo;
typedef struct { int numberOfFreeClusters; int bytesPerSector; int reset; } EdsCapacity;

enum Kind { CameraList, Camera, MemoryStream, FileStream, EvfImage, DirectoryItem };

typedef struct Ref
{
	enum Kind kind;
	int count;
	struct Ref *owner;          /* the camera of a list or directory item, the stream of a live view image */
	char path[4096];            /* the image file of a camera */
	int sessionOpen, saveTo, evfOutputDevice;
	EdsObjectEventHandler objectHandler;
	void *objectContext;
	unsigned char *data;        /* a memory stream's bytes */
	unsigned int length;
	FILE *file;                 /* a file stream */
} Ref;

static Ref *New(enum Kind kind, Ref *owner)
{
	Ref *ref = calloc(1, sizeof *ref);
	if (ref == NULL)
		return NULL;
	ref->kind = kind;
	ref->count = 1;
	ref->owner = owner;
	if (owner != NULL)
		owner->count++;
	return ref;
}

/* The image file's bytes, or NULL when it cannot be read */
static unsigned char *ReadImage(const char *path, unsigned int *length)
{
	unsigned char *data;
	long size;
	FILE *image = fopen(path, "rb");

	if (image == NULL)
		return NULL;
	if (fseek(image, 0, SEEK_END) != 0 || (size = ftell(image)) <= 0 || fseek(image, 0, SEEK_SET) != 0 ||
	    (data = malloc(size)) == NULL)
	{
		fclose(image);
		return NULL;
	}
	*length = fread(data, 1, size, image);
	fclose(image);
	return data;
}

/* Puts the camera's image into a stream */
static EdsError WriteImage(Ref *camera, Ref *stream)
{
	unsigned int length;
	unsigned char *data = ReadImage(camera->path, &length);

	if (data == NULL)
		return EDS_ERR_DEVICE_NOT_FOUND;
	if (stream->kind == FileStream)
	{
		size_t written = fwrite(data, 1, length, stream->file);
		free(data);
		return written == length && fflush(stream->file) == 0 ? EDS_ERR_OK : EDS_ERR_INTERNAL_ERROR;
	}
	free(stream->data);
	stream->data = data;
	stream->length = length;
	return EDS_ERR_OK;
}

EdsError EdsInitializeSDK(void) { return EDS_ERR_OK; }
EdsError EdsTerminateSDK(void) { return EDS_ERR_OK; }

unsigned int EdsRelease(Ref *ref)
{
	int count;

	if (ref == NULL)
		return 0xFFFFFFFF;
	if ((count = --ref->count) > 0)
		return count;
	if (ref->file != NULL)
		fclose(ref->file);
	free(ref->data);
	if (ref->owner != NULL)
		EdsRelease(ref->owner);
	free(ref);
	return 0;
}

/* One camera when DALLADEX_CAMERA_IMAGE names a readable file */
EdsError EdsGetCameraList(Ref **outCameraListRef)
{
	const char *path = getenv("DALLADEX_CAMERA_IMAGE");
	FILE *image;
	Ref *list = New(CameraList, NULL);

	if (list == NULL)
		return EDS_ERR_INTERNAL_ERROR;
	if (path != NULL && strlen(path) < sizeof list->path && (image = fopen(path, "rb")) != NULL)
	{
		fclose(image);
		strcpy(list->path, path);
	}
	*outCameraListRef = list;
	return EDS_ERR_OK;
}

EdsError EdsGetChildCount(Ref *ref, int *outCount)
{
	if (ref == NULL || ref->kind != CameraList)
		return EDS_ERR_INVALID_HANDLE;
	*outCount = ref->path[0] != 0 ? 1 : 0;
	return EDS_ERR_OK;
}

EdsError EdsGetChildAtIndex(Ref *ref, int index, Ref **outRef)
{
	Ref *camera;

	if (ref == NULL || ref->kind != CameraList)
		return EDS_ERR_INVALID_HANDLE;
	if (index != 0 || ref->path[0] == 0)
		return EDS_ERR_INVALID_INDEX;
	if ((camera = New(Camera, NULL)) == NULL)
		return EDS_ERR_INTERNAL_ERROR;
	strcpy(camera->path, ref->path);
	camera->saveTo = kEdsSaveTo_Camera;
	*outRef = camera;
	return EDS_ERR_OK;
}

EdsError EdsGetDeviceInfo(Ref *camera, EdsDeviceInfo *outDeviceInfo)
{
	const char *name;

	if (camera == NULL || camera->kind != Camera)
		return EDS_ERR_INVALID_HANDLE;
	memset(outDeviceInfo, 0, sizeof *outDeviceInfo);
	name = strrchr(camera->path, '/');
	snprintf(outDeviceInfo->szPortName, EDS_MAX_NAME, "file:%s", camera->path);
	snprintf(outDeviceInfo->szDeviceDescription, EDS_MAX_NAME, "Canon EOS (%s)", name != NULL ? name + 1 : camera->path);
	return EDS_ERR_OK;
}

EdsError EdsOpenSession(Ref *camera)
{
	if (camera == NULL || camera->kind != Camera)
		return EDS_ERR_INVALID_HANDLE;
	camera->sessionOpen = 1;
	return EDS_ERR_OK;
}

EdsError EdsCloseSession(Ref *camera)
{
	if (camera == NULL || camera->kind != Camera)
		return EDS_ERR_INVALID_HANDLE;
	camera->sessionOpen = 0;
	return EDS_ERR_OK;
}

EdsError EdsSetObjectEventHandler(Ref *camera, unsigned int inEvent, EdsObjectEventHandler handler, void *inContext)
{
	if (camera == NULL || camera->kind != Camera)
		return EDS_ERR_INVALID_HANDLE;
	if (inEvent != kEdsObjectEvent_All && inEvent != kEdsObjectEvent_DirItemRequestTransfer)
		return EDS_ERR_OK;
	camera->objectHandler = handler;
	camera->objectContext = inContext;
	return EDS_ERR_OK;
}

/* The camera's properties do not change by themselves, nor does its state: nothing to report */
EdsError EdsSetPropertyEventHandler(Ref *camera, unsigned int inEvent, EdsPropertyEventHandler handler, void *inContext)
{
	(void)inEvent; (void)handler; (void)inContext;
	return camera == NULL || camera->kind != Camera ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
}

EdsError EdsSetCameraStateEventHandler(Ref *camera, unsigned int inEvent, EdsStateEventHandler handler, void *inContext)
{
	(void)inEvent; (void)handler; (void)inContext;
	return camera == NULL || camera->kind != Camera ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
}

/* Where pictures go (kEdsPropID_SaveTo) and where the live view goes (kEdsPropID_Evf_OutputDevice) */
EdsError EdsSetPropertyData(Ref *camera, unsigned int inPropertyID, int inParam, int inPropertySize, const void *inPropertyData)
{
	unsigned int value;

	(void)inParam;
	if (camera == NULL || camera->kind != Camera)
		return EDS_ERR_INVALID_HANDLE;
	if (!camera->sessionOpen)
		return EDS_ERR_SESSION_NOT_OPEN;
	if (inPropertySize != sizeof value || inPropertyData == NULL)
		return EDS_ERR_INVALID_PARAMETER;
	memcpy(&value, inPropertyData, sizeof value);
	switch (inPropertyID)
	{
	case kEdsPropID_SaveTo:
		camera->saveTo = value;
		return EDS_ERR_OK;
	case kEdsPropID_Evf_OutputDevice:
		camera->evfOutputDevice = value;
		return EDS_ERR_OK;
	default:
		return EDS_ERR_NOT_SUPPORTED;
	}
}

EdsError EdsSetCapacity(Ref *camera, EdsCapacity inCapacity)
{
	(void)inCapacity;
	return camera == NULL || camera->kind != Camera ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
}

/* TakePicture: a picture kept on the camera goes nowhere; one for the host is handed to the object event handler */
EdsError EdsSendCommand(Ref *camera, unsigned int inCommand, int inParam)
{
	Ref *item;
	EdsError result;

	(void)inParam;
	if (camera == NULL || camera->kind != Camera)
		return EDS_ERR_INVALID_HANDLE;
	if (!camera->sessionOpen)
		return EDS_ERR_SESSION_NOT_OPEN;
	if (inCommand != kEdsCameraCommand_TakePicture)
		return EDS_ERR_NOT_SUPPORTED;
	if (camera->saveTo == kEdsSaveTo_Camera || camera->objectHandler == NULL)
		return EDS_ERR_OK;
	if ((item = New(DirectoryItem, camera)) == NULL)
		return EDS_ERR_INTERNAL_ERROR;
	/* The handler releases the item it is given */
	result = camera->objectHandler(kEdsObjectEvent_DirItemRequestTransfer, item, camera->objectContext);
	return result;
}

EdsError EdsGetDirectoryItemInfo(Ref *item, EdsDirectoryItemInfo *outDirItemInfo)
{
	unsigned int length;
	unsigned char *data;

	if (item == NULL || item->kind != DirectoryItem)
		return EDS_ERR_INVALID_HANDLE;
	if ((data = ReadImage(item->owner->path, &length)) == NULL)
		return EDS_ERR_DEVICE_NOT_FOUND;
	free(data);
	memset(outDirItemInfo, 0, sizeof *outDirItemInfo);
	outDirItemInfo->size = length;
	strcpy(outDirItemInfo->szFileName, "IMG_0001.JPG");
	return EDS_ERR_OK;
}

EdsError EdsCreateFileStream(const char *inFileName, int inCreateDisposition, int inDesiredAccess, Ref **outStream)
{
	Ref *stream;

	(void)inCreateDisposition; (void)inDesiredAccess;
	if (inFileName == NULL || (stream = New(FileStream, NULL)) == NULL)
		return EDS_ERR_INVALID_PARAMETER;
	if ((stream->file = fopen(inFileName, "wb")) == NULL)
	{
		free(stream);
		return EDS_ERR_FILE_OPEN_ERROR;
	}
	*outStream = stream;
	return EDS_ERR_OK;
}

EdsError EdsDownload(Ref *item, unsigned int inReadSize, Ref *stream)
{
	(void)inReadSize;
	if (item == NULL || item->kind != DirectoryItem || stream == NULL || (stream->kind != FileStream && stream->kind != MemoryStream))
		return EDS_ERR_INVALID_HANDLE;
	return WriteImage(item->owner, stream);
}

EdsError EdsDownloadComplete(Ref *item)
{
	return item == NULL || item->kind != DirectoryItem ? EDS_ERR_INVALID_HANDLE : EDS_ERR_OK;
}

EdsError EdsCreateMemoryStream(unsigned int inBufferSize, Ref **outStream)
{
	Ref *stream = New(MemoryStream, NULL);

	(void)inBufferSize;
	if (stream == NULL)
		return EDS_ERR_INTERNAL_ERROR;
	*outStream = stream;
	return EDS_ERR_OK;
}

EdsError EdsCreateEvfImageRef(Ref *stream, Ref **outEvfImageRef)
{
	Ref *image;

	if (stream == NULL || stream->kind != MemoryStream)
		return EDS_ERR_INVALID_HANDLE;
	if ((image = New(EvfImage, stream)) == NULL)
		return EDS_ERR_INTERNAL_ERROR;
	*outEvfImageRef = image;
	return EDS_ERR_OK;
}

/* The live view frame, once the live view goes to the PC */
EdsError EdsDownloadEvfImage(Ref *camera, Ref *evfImage)
{
	if (camera == NULL || camera->kind != Camera || evfImage == NULL || evfImage->kind != EvfImage)
		return EDS_ERR_INVALID_HANDLE;
	if (camera->evfOutputDevice != kEdsEvfOutputDevice_PC)
		return EDS_ERR_OBJECT_NOTREADY;
	return WriteImage(camera, evfImage->owner);
}

EdsError EdsGetPointer(Ref *stream, void **outPointer)
{
	if (stream == NULL || stream->kind != MemoryStream)
		return EDS_ERR_INVALID_HANDLE;
	*outPointer = stream->data;
	return EDS_ERR_OK;
}

EdsError EdsGetLength(Ref *stream, unsigned int *outLength)
{
	if (stream == NULL || stream->kind != MemoryStream)
		return EDS_ERR_INVALID_HANDLE;
	*outLength = stream->length;
	return EDS_ERR_OK;
}
