/* Stand-in for the native se.dll on Linux. It reads the drives as stubs/System.Management does.
   The ...W calls write UTF-16, widened from sysfs's ASCII. No licence key is ever accepted. */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static const char *root(void)
{
    const char *dir = getenv("DISK_ROOT");
    return dir ? dir : "/sys/block";
}

static int is_drive(const struct dirent *entry)
{
    char path[4096];
    struct stat st;
    snprintf(path, sizeof path, "%s/%s/device", root(), entry->d_name);
    return entry->d_name[0] != '.' && stat(path, &st) == 0;
}

/* Returns the number of drives, and copies the name of drive i into name where there is one. */
static uint32_t drive(uint32_t i, char *name)
{
    struct dirent **list;
    int n = scandir(root(), &list, is_drive, alphasort);
    if (n < 0)
        return 0;
    for (int k = 0; k < n; k++) {
        if ((uint32_t)k == i)
            strcpy(name, list[k]->d_name);
        free(list[k]);
    }
    free(list);
    return n;
}

/* Reads <root>/<name>/<file> trimmed into text; returns 0 where there is no such file. */
static int read_text(const char *name, const char *file, char *text)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/%s/%s", root(), name, file);
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    size_t n = fread(text, 1, 255, f), start = 0;
    fclose(f);
    while (n && isspace((unsigned char)text[n - 1]))
        n--;
    text[n] = 0;
    while (isspace((unsigned char)text[start]))
        start++;
    memmove(text, text + start, n - start + 1);
    return 1;
}

static void put(uint16_t *out, const char *text)
{
    while ((*out++ = (unsigned char)*text++))
        ;
}

void SetLicense(const char *key)
{
    (void)key;
}

uint32_t GetDriveCount(void)
{
    return drive(UINT32_MAX, NULL);
}

int GetDriveLettersW(uint32_t i, uint16_t *letters)
{
    char name[256], path[4096], text[4096] = "";
    struct dirent **list;
    if (drive(i, name) <= i)
        return 0;
    snprintf(path, sizeof path, "%s/%s", root(), name);
    int n = scandir(path, &list, NULL, alphasort);
    for (int k = 0; k < n; k++) {
        if (strncmp(list[k]->d_name, name, strlen(name)) == 0) {
            if (*text)
                strcat(text, ",");
            strcat(text, list[k]->d_name);
        }
        free(list[k]);
    }
    if (n >= 0)
        free(list);
    put(letters, text);
    return 1;
}

int GetDriveInfoW(uint32_t i, uint16_t *serial, uint16_t *type, uint16_t *model)
{
    char name[256], text[256];
    if (drive(i, name) <= i)
        return 0;
    put(serial, read_text(name, "serial", text) || read_text(name, "device/serial", text) ? text : "");
    put(type, read_text(name, "removable", text) && strcmp(text, "1") == 0 ? "Removable" : "Fixed");
    put(model, read_text(name, "device/model", text) ? text : "");
    return 1;
}

int IsVM(void)
{
    return system("systemd-detect-virt --vm --quiet") == 0;
}

uint32_t GetSecret(void)
{
    return 0;
}
