/* Stand-in for kernel32.dll's volume functions under Mono on Linux.
   RegisterZALVAVIA.exe.config maps the kernel32.dll imports of CheckSumProcs here:
   GetVolumeInformation gives the serial number (statvfs's f_fsid) of the file system
   that holds lpRootPathName; SetErrorMode keeps the mode and returns the previous one. */
#include <sys/statvfs.h>

static int error_mode;

int SetErrorMode(int errorMode)
{
	int previous = error_mode;
	error_mode = errorMode;
	return previous;
}

int GetVolumeInformation(const char *lpRootPathName, char *lpVolumeNameBuffer, int nVolumeNameSize,
	int *lpVolumeSerialNumber, int *lpMaximumComponentLength, int *lpFileSystemFlags,
	char *lpFileSystemNameBuffer, int nFileSystemNameSize)
{
	struct statvfs st;
	if (statvfs(lpRootPathName, &st) != 0)
		return 0;
	if (lpVolumeNameBuffer && nVolumeNameSize > 0)
		lpVolumeNameBuffer[0] = 0;
	if (lpFileSystemNameBuffer && nFileSystemNameSize > 0)
		lpFileSystemNameBuffer[0] = 0;
	*lpVolumeSerialNumber = (int) st.f_fsid;
	*lpMaximumComponentLength = (int) st.f_namemax;
	*lpFileSystemFlags = 0;
	return 1;
}
