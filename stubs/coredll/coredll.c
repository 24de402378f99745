/*
 * Stand-in for coredll.dll, the Windows CE system library, built as libcoredll.so beside each exe.
 * Only the functions that some path of PPC Tablet calls are here. Help viewers are not started
 * (CreateProcess only reports its arguments on stderr); the registry is a real key and value store
 * kept in the file named by COREDLL_REGISTRY (default: coredll-registry.txt in the working folder),
 * so that a value lasts from run to run. Strings arrive from Mono as UTF-8.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_KEYS 64
#define MAX_VALUES 256
#define CURRENT_PROCESS 0x42

struct value { char key[260]; char name[260]; int type; int len; unsigned char *data; };

static char opened_keys[MAX_KEYS][260];
static int opened_count;
static struct value values[MAX_VALUES];
static int value_count;

static const char *store_path(void)
{
	const char *p = getenv("COREDLL_REGISTRY");
	return (p && *p) ? p : "coredll-registry.txt";
}

/* One value a line: key, tab, name, tab, type, tab, data in hex. */
static void load_store(void)
{
	FILE *f = fopen(store_path(), "r");
	char line[8192];
	for (int i = 0; i < value_count; i++) free(values[i].data);
	value_count = 0;
	if (!f) return;
	while (value_count < MAX_VALUES && fgets(line, sizeof line, f)) {
		struct value *v = &values[value_count];
		char *key = strtok(line, "\t"), *name = strtok(NULL, "\t"), *type = strtok(NULL, "\t"), *hex = strtok(NULL, "\t\r\n");
		if (!key || !name || !type) continue;
		snprintf(v->key, sizeof v->key, "%s", key);
		snprintf(v->name, sizeof v->name, "%s", name);
		v->type = atoi(type);
		v->len = hex ? (int)strlen(hex) / 2 : 0;
		v->data = malloc(v->len + 1);
		for (int i = 0; i < v->len; i++) sscanf(hex + 2 * i, "%2hhx", &v->data[i]);
		value_count++;
	}
	fclose(f);
}

static int save_store(void)
{
	FILE *f = fopen(store_path(), "w");
	if (!f) return 5;
	for (int i = 0; i < value_count; i++) {
		fprintf(f, "%s\t%s\t%d\t", values[i].key, values[i].name, values[i].type);
		for (int j = 0; j < values[i].len; j++) fprintf(f, "%02x", values[i].data[j]);
		fputc('\n', f);
	}
	fclose(f);
	return 0;
}

static const char *key_of(unsigned int handle)
{
	unsigned int i = handle - 0x100;
	return (handle >= 0x100 && i < (unsigned int)opened_count) ? opened_keys[i] : NULL;
}

static struct value *find_value(const char *key, const char *name)
{
	for (int i = 0; i < value_count; i++)
		if (strcmp(values[i].key, key) == 0 && strcmp(values[i].name, name) == 0) return &values[i];
	return NULL;
}

int RegCreateKeyEx(unsigned int root, const char *subkey, int reserved, const char *cls, int options, int sam,
	void *security, unsigned int *result, unsigned int *disposition)
{
	char path[260];
	snprintf(path, sizeof path, "%x\\%s", root, subkey ? subkey : "");
	for (int i = 0; i < opened_count; i++)
		if (strcmp(opened_keys[i], path) == 0) { *result = 0x100 + i; if (disposition) *disposition = 2; return 0; }
	if (opened_count == MAX_KEYS) return 14;
	snprintf(opened_keys[opened_count], 260, "%s", path);
	*result = 0x100 + opened_count++;
	if (disposition) *disposition = 1;
	return 0;
}

/* With a null buffer only the size is reported, as the real call does. */
int RegQueryValueEx(unsigned int handle, const char *name, int reserved, int *type, unsigned char *data, int *len)
{
	const char *key = key_of(handle);
	struct value *v;
	if (!key) return 6;
	load_store();
	v = find_value(key, name ? name : "");
	if (!v) { *len = 0; return 2; }
	if (type) *type = v->type;
	if (!data) { *len = v->len; return 0; }
	if (*len < v->len) { *len = v->len; return 234; }
	memcpy(data, v->data, v->len);
	*len = v->len;
	return 0;
}

int RegSetValueExW(unsigned int handle, const char *name, int reserved, int type, const unsigned char *data, int len)
{
	const char *key = key_of(handle);
	struct value *v;
	if (!key) return 6;
	load_store();
	v = find_value(key, name ? name : "");
	if (!v) {
		if (value_count == MAX_VALUES) return 14;
		v = &values[value_count++];
		snprintf(v->key, sizeof v->key, "%s", key);
		snprintf(v->name, sizeof v->name, "%s", name ? name : "");
		v->data = NULL;
	}
	free(v->data);
	v->type = type;
	v->len = len;
	v->data = malloc(len + 1);
	memcpy(v->data, data, len);
	return save_store();
}

int RegFlushKey(unsigned int handle) { return key_of(handle) ? 0 : 6; }
int RegCloseKey(unsigned int handle) { return key_of(handle) ? 0 : 6; }

int CreateProcess(const char *image, const char *cmdline, void *pa, void *ta, int inherit, int flags, void *env,
	void *dir, void *si, void *pi)
{
	fprintf(stderr, "coredll: CreateProcess %s %s\n", image ? image : "", cmdline ? cmdline : "");
	return 0;
}

int TerminateProcess(void *process, unsigned int code)
{
	if ((long)process == CURRENT_PROCESS) { fflush(NULL); exit((int)code); }
	return 0;
}

void *CreateMutexW(void *attributes, int owner, const char *name) { return (void *)1; }
int ReleaseMutex(void *mutex) { return 1; }
int LoadCursor(int instance, int id) { return id; }
int SetCursor(int cursor) { return 0; }
int SystemIdleTimerReset(void) { return 0; }
int RegisterHotKey(void *hwnd, int id, int modifiers, int key) { return 1; }
int UnregisterFunc1(int modifiers, int id) { return 1; }
