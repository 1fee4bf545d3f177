/*
 * Stand-in for the one call NSRemove makes into Windows' kernel32.dll, for running it under
 * Mono on Linux, where there is no Windows. It is not Windows: it keeps the delayed operations
 * in a plain list file instead of the registry.
 *
 * MoveFileEx(file, newName, flags):
 *   - with MOVEFILE_DELAY_UNTIL_REBOOT, appends the operation to the pending-operations list
 *     (path from KERNEL32_PENDING_FILE, else PendingFileRenameOperations.txt in the working
 *     directory), two lines each as Windows keeps them: the file, then the new name, or an
 *     empty line when the file is to be deleted;
 *   - without it, moves the file at once with rename().
 * Returns 0 (false) when the file does not exist or the operation fails, else 1.
 *
 * Mono maps kernel32.dll into its own process, so this library is loaded with LD_PRELOAD.
 * Strings arrive as UTF-8.
 */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define MOVEFILE_DELAY_UNTIL_REBOOT 0x4

int MoveFileEx(const char *file, const char *newName, int flags)
{
    if (file == NULL || access(file, F_OK) != 0)
        return 0;

    if (!(flags & MOVEFILE_DELAY_UNTIL_REBOOT))
        return newName != NULL && rename(file, newName) == 0;

    const char *listPath = getenv("KERNEL32_PENDING_FILE");
    FILE *list = fopen(listPath != NULL ? listPath : "PendingFileRenameOperations.txt", "a");
    if (list == NULL)
        return 0;

    int written = fprintf(list, "%s\n%s\n", file, newName != NULL ? newName : "") > 0;
    return fclose(list) == 0 && written;
}
