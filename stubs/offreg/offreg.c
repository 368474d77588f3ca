/*
 * Stand-in for the Windows Offline Registry library (offreg.dll) as 063's OfflineRegistryHelper calls it to read an
 * App-V package's Registry.dat, built as liboffreg.so, which Mono loads for "offreg.dll". It hands on to Debian's
 * hivex, which reads registry hive files: a hive opens to its root key (and closes with it), whose subkeys open in
 * turn, and a key tells its counts and enumerates its subkeys' names and its values' names, types and data as the hive
 * holds them.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <hivex.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259

typedef struct { uint32_t low, high; } filetime;

typedef struct
{
    hive_h *hive;
    hive_node_h node;
} key;

static key *new_key(hive_h *hive, hive_node_h node)
{
    key *k = malloc(sizeof *k);
    k->hive = hive;
    k->node = node;
    return k;
}

/* copies a name into the caller's buffer of *size characters (less the terminating null) */
static uint32_t copy_name(const char *name, char *buffer, uint32_t *size)
{
    uint32_t length = (uint32_t)strlen(name);
    if (length >= *size)
    {
        *size = length;
        return ERROR_MORE_DATA;
    }
    memcpy(buffer, name, length + 1);
    *size = length;
    return ERROR_SUCCESS;
}

uint32_t OROpenHive(const char *path, key **result)
{
    hive_h *hive = hivex_open(path, 0);
    if (hive == NULL)
        return ERROR_FILE_NOT_FOUND;
    *result = new_key(hive, hivex_root(hive));
    return ERROR_SUCCESS;
}

uint32_t OROpenKey(key *parent, const char *name, key **result)
{
    if (parent == NULL)
        return ERROR_INVALID_HANDLE;
    hive_node_h child = hivex_node_get_child(parent->hive, parent->node, name);
    if (child == 0)
        return ERROR_FILE_NOT_FOUND;
    *result = new_key(parent->hive, child);
    return ERROR_SUCCESS;
}

uint32_t ORCloseKey(key *k)
{
    if (k == NULL)
        return ERROR_INVALID_HANDLE;
    free(k);
    return ERROR_SUCCESS;
}

uint32_t ORCloseHive(key *k)
{
    if (k == NULL)
        return ERROR_INVALID_HANDLE;
    hivex_close(k->hive);
    free(k);
    return ERROR_SUCCESS;
}

uint32_t ORQueryInfoKey(key *k, const char *class_name, uint32_t *class_size, uint32_t *subkeys, uint32_t *max_subkey_length,
    uint32_t *max_class_length, uint32_t *values, uint32_t *max_value_name_length, uint32_t *max_value_length,
    uint32_t *security_descriptor_size, filetime last_write)
{
    if (k == NULL)
        return ERROR_INVALID_HANDLE;
    hive_node_h *children = hivex_node_children(k->hive, k->node);
    hive_value_h *vals = hivex_node_values(k->hive, k->node);
    *subkeys = *values = *max_subkey_length = *max_value_name_length = *max_value_length = 0;
    for (size_t i = 0; children != NULL && children[i] != 0; i++, (*subkeys)++)
    {
        size_t length = hivex_node_name_len(k->hive, children[i]);
        if (length > *max_subkey_length)
            *max_subkey_length = (uint32_t)length;
    }
    for (size_t i = 0; vals != NULL && vals[i] != 0; i++, (*values)++)
    {
        hive_type type;
        size_t length = hivex_value_key_len(k->hive, vals[i]), data = 0;
        hivex_value_type(k->hive, vals[i], &type, &data);
        if (length > *max_value_name_length)
            *max_value_name_length = (uint32_t)length;
        if (data > *max_value_length)
            *max_value_length = (uint32_t)data;
    }
    *class_size = *max_class_length = *security_descriptor_size = 0;
    free(children);
    free(vals);
    return ERROR_SUCCESS;
}

uint32_t OREnumKey(key *k, uint32_t index, char *name, uint32_t *name_size, char *class_name, uint32_t *class_size,
    filetime last_write)
{
    if (k == NULL)
        return ERROR_INVALID_HANDLE;
    hive_node_h *children = hivex_node_children(k->hive, k->node);
    uint32_t er = ERROR_NO_MORE_ITEMS;
    size_t count = 0;
    while (children != NULL && children[count] != 0)
        count++;
    if (index < count)
    {
        char *child = hivex_node_name(k->hive, children[index]);
        er = copy_name(child, name, name_size);
        free(child);
        if (class_name != NULL && *class_size > 0)
            class_name[0] = 0;
        *class_size = 0;
    }
    free(children);
    return er;
}

uint32_t OREnumValue(key *k, uint32_t index, char *name, uint32_t *name_size, uint32_t *type, void *data, uint32_t *data_size)
{
    if (k == NULL)
        return ERROR_INVALID_HANDLE;
    hive_value_h *vals = hivex_node_values(k->hive, k->node);
    uint32_t er = ERROR_NO_MORE_ITEMS;
    size_t count = 0;
    while (vals != NULL && vals[count] != 0)
        count++;
    if (index < count)
    {
        char *value_name = hivex_value_key(k->hive, vals[index]);
        hive_type value_type;
        size_t length = 0;
        char *value = hivex_value_value(k->hive, vals[index], &value_type, &length);
        er = copy_name(value_name, name, name_size);
        *type = (uint32_t)value_type;
        if (er == ERROR_SUCCESS && data != NULL)
        {
            if (length > *data_size)
                er = ERROR_MORE_DATA;
            else
                memcpy(data, value, length);
        }
        *data_size = (uint32_t)length;
        free(value_name);
        free(value);
    }
    free(vals);
    return er;
}
