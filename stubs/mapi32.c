/*
 * Stand-in for Windows' Simple MAPI library (mapi32.dll), which has no counterpart here.
 * It is not a mail client: MAPISendMail appends the message it is given (recipients, subject,
 * body and attachment paths) to an outbox file and reports success. The outbox is the file
 * named by $MAPI32_OUTBOX, or else $HOME/mapi32-outbox.txt. An attachment path is recorded with
 * its backslashes turned into '/', as MONO_IOMAP maps the program's own file calls, so a path
 * built the Windows way names the file the program wrote.
 * Built by mapi32.targets (imported by the program's csproj) into libmapi32.so beside the
 * program, where Mono finds it for [DllImport("mapi32.dll")].
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

typedef struct { uint32_t reserved, recipClass; char *name, *address; uint32_t eidSize; void *entryId; } MapiRecipDesc;
typedef struct { uint32_t reserved, flags, position; char *path, *name; void *type; } MapiFileDesc;
typedef struct {
    uint32_t reserved; char *subject, *noteText, *messageType, *dateReceived, *conversationId;
    uint32_t flags; MapiRecipDesc *originator;
    uint32_t recipCount; MapiRecipDesc *recips;
    uint32_t fileCount; MapiFileDesc *files;
} MapiMessage;

#define S(p) ((p) ? (p) : "")

uint32_t MAPISendMail(void *session, void *uiParam, MapiMessage *msg, uint32_t flags, uint32_t reserved)
{
    char fallback[4096];
    const char *path = getenv("MAPI32_OUTBOX");
    if (!path) {
        snprintf(fallback, sizeof fallback, "%s/mapi32-outbox.txt", S(getenv("HOME")));
        path = fallback;
    }
    FILE *out = fopen(path, "a");
    if (!out)
        return 2; /* MAPI_E_FAILURE */
    for (uint32_t i = 0; i < msg->recipCount; i++)
        fprintf(out, "To: %s\n", S(msg->recips[i].address));
    fprintf(out, "Subject: %s\n", S(msg->subject));
    for (uint32_t i = 0; i < msg->fileCount; i++) {
        fputs("Attachment: ", out);
        for (const char *c = S(msg->files[i].path); *c; c++)
            fputc(*c == '\\' ? '/' : *c, out);
        fputc('\n', out);
    }
    fprintf(out, "\n%s\n.\n", S(msg->noteText));
    fclose(out);
    return 0; /* SUCCESS_SUCCESS */
}
