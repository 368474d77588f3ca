/*
 * Stand-in for the Windows Installer API (msi.dll) as 001's BriveTor.MSI and the TaskManager's tasks call it, built as
 * libmsi.so, which Mono loads for "msi.dll". It hands on to Debian's libmsi (msitools), which reads and writes MSI
 * databases: databases, views, records, streams, summary information and applying transforms. A handle is an index
 * into a table of libmsi objects. MsiViewModify runs the SQL INSERT, UPDATE or DELETE that the change means on the
 * view's table. Generating a transform (and its summary information) is what libmsi can't do: those calls answer
 * ERROR_CALL_NOT_IMPLEMENTED. MsiLocateComponent answers as for a component that isn't installed, as nothing here
 * is installed by Windows Installer. libmsi and the libgsf under it are not safe on several threads at once (the client,
 * the SDK and the TaskManager run tasks on several), so every call into libmsi holds one lock.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <libmsi.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_OPEN_FAILED 110
#define ERROR_CALL_NOT_IMPLEMENTED 120
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_FUNCTION_FAILED 1627
#define INSTALLSTATE_UNKNOWN -1

#define VT_EMPTY 0
#define VT_I2 2
#define VT_I4 3
#define VT_LPSTR 30
#define VT_FILETIME 64

enum { MSIMODIFY_INSERT = 1, MSIMODIFY_UPDATE = 2, MSIMODIFY_ASSIGN = 3, MSIMODIFY_REPLACE = 4,
       MSIMODIFY_DELETE = 6, MSIMODIFY_INSERT_TEMPORARY = 7 };

typedef uint16_t wchar;

typedef struct
{
    GObject *object;
    LibmsiDatabase *database; /* a view's database */
    char *sql;                /* a view's query */
} handle_entry;

static GRecMutex lock;
static handle_entry *handles;
static guint handle_count;

static uint32_t new_handle(gpointer object, LibmsiDatabase *database, char *sql)
{
    guint h;
    for (h = 1; h < handle_count && handles[h].object != NULL; h++)
        ;
    if (h >= handle_count)
    {
        guint count = handle_count == 0 ? 64 : handle_count * 2;
        handles = g_renew(handle_entry, handles, count);
        memset(handles + handle_count, 0, (count - handle_count) * sizeof *handles);
        handle_count = count;
        if (h == 0)
            h = 1;
    }
    handles[h].object = object;
    handles[h].database = database == NULL ? NULL : g_object_ref(database);
    handles[h].sql = sql;
    return h;
}

static gpointer lookup(uint32_t h, GType type)
{
    if (h == 0 || h >= handle_count || handles[h].object == NULL || !G_TYPE_CHECK_INSTANCE_TYPE(handles[h].object, type))
        return NULL;
    return handles[h].object;
}

#define DATABASE(h) ((LibmsiDatabase *)lookup(h, LIBMSI_TYPE_DATABASE))
#define QUERY(h) ((LibmsiQuery *)lookup(h, LIBMSI_TYPE_QUERY))
#define RECORD(h) ((LibmsiRecord *)lookup(h, LIBMSI_TYPE_RECORD))
#define SUMMARY(h) ((LibmsiSummaryInfo *)lookup(h, LIBMSI_TYPE_SUMMARY_INFO))

/* the Windows error of a libmsi error */
static uint32_t result(GError *error, uint32_t otherwise)
{
    static const uint32_t codes[] = { 0, 5, 6, 8, 13, 14, 87, 110, 120, 234, 1168, 1246, 1608, 1615, 1616, 1627, 1628,
                                      1629, 1804 };
    uint32_t er = otherwise;
    if (error == NULL)
        return ERROR_SUCCESS;
    if (error->domain == LIBMSI_RESULT_ERROR && error->code >= 0 && error->code < (int)G_N_ELEMENTS(codes))
        er = codes[error->code];
    g_error_free(error);
    return er;
}

static char *utf8(const wchar *s)
{
    return s == NULL ? NULL : g_utf16_to_utf8(s, -1, NULL, NULL, NULL);
}

/* copies the text into the caller's buffer of *size characters, as the W functions do */
static uint32_t copy_out(const char *text, wchar *buffer, uint32_t *size)
{
    glong length = 0;
    gunichar2 *s = g_utf8_to_utf16(text == NULL ? "" : text, -1, NULL, &length, NULL);
    uint32_t er = ERROR_SUCCESS;
    if (buffer != NULL && size != NULL)
    {
        if (*size > (uint32_t)length)
            memcpy(buffer, s, (length + 1) * sizeof(wchar));
        else
        {
            if (*size > 0)
            {
                memcpy(buffer, s, (*size - 1) * sizeof(wchar));
                buffer[*size - 1] = 0;
            }
            er = ERROR_MORE_DATA;
        }
    }
    if (size != NULL)
        *size = (uint32_t)length;
    g_free(s);
    return er;
}

/* whether the file is an OLE compound file, as an MSI is: libmsi opens a missing or other file as an empty database */
static gboolean is_storage(const char *file)
{
    static const unsigned char signature[8] = { 0xd0, 0xcf, 0x11, 0xe0, 0xa1, 0xb1, 0x1a, 0xe1 };
    unsigned char head[8];
    FILE *f = fopen(file, "rb");
    gboolean storage = f != NULL && fread(head, 1, sizeof head, f) == sizeof head && memcmp(head, signature, sizeof head) == 0;
    if (f != NULL)
        fclose(f);
    return storage;
}

uint32_t MsiOpenDatabaseW(const wchar *path, intptr_t persist, uint32_t *database)
{
    /* MSIDBOPEN_READONLY 0, TRANSACT 1, DIRECT 2, CREATE 3, CREATEDIRECT 4, with PATCHFILE 16 */
    static const guint flags[] = { LIBMSI_DB_FLAGS_READONLY, LIBMSI_DB_FLAGS_TRANSACT, 0,
                                   LIBMSI_DB_FLAGS_CREATE | LIBMSI_DB_FLAGS_TRANSACT, LIBMSI_DB_FLAGS_CREATE };
    if (path == NULL || database == NULL || (persist & ~16) > 4)
        return ERROR_INVALID_PARAMETER;
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    char *file = utf8(path);
    g_rec_mutex_lock(&lock);
    LibmsiDatabase *db = (persist & ~16) < 3 && !is_storage(file) ? NULL
        : libmsi_database_new(file, flags[persist & ~16] | (persist & 16 ? LIBMSI_DB_FLAGS_PATCH : 0), NULL, &error);
    if (db == NULL)
        er = error == NULL ? ERROR_OPEN_FAILED : result(error, ERROR_OPEN_FAILED);
    else
        *database = new_handle(db, NULL, NULL);
    g_rec_mutex_unlock(&lock);
    g_free(file);
    return er;
}

uint32_t MsiCloseHandle(uint32_t h)
{
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    if (h != 0 && lookup(h, G_TYPE_OBJECT) == NULL)
        er = ERROR_INVALID_HANDLE;
    else if (h != 0)
    {
        g_object_unref(handles[h].object);
        if (handles[h].database != NULL)
            g_object_unref(handles[h].database);
        g_free(handles[h].sql);
        memset(&handles[h], 0, sizeof handles[h]);
    }
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiDatabaseCommit(uint32_t database)
{
    GError *error = NULL;
    g_rec_mutex_lock(&lock);
    LibmsiDatabase *db = DATABASE(database);
    uint32_t er = db == NULL ? ERROR_INVALID_HANDLE
        : libmsi_database_is_readonly(db) || libmsi_database_commit(db, &error) ? ERROR_SUCCESS : result(error, ERROR_FUNCTION_FAILED);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiDatabaseOpenViewW(uint32_t database, const wchar *query, uint32_t *view)
{
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    char *sql = utf8(query);
    g_rec_mutex_lock(&lock);
    LibmsiDatabase *db = DATABASE(database);
    LibmsiQuery *q = db == NULL || sql == NULL ? NULL : libmsi_query_new(db, sql, &error);
    if (db == NULL)
        er = ERROR_INVALID_HANDLE;
    else if (q == NULL)
        er = result(error, ERROR_FUNCTION_FAILED);
    else
    {
        *view = new_handle(q, db, sql);
        sql = NULL;
    }
    g_rec_mutex_unlock(&lock);
    g_free(sql);
    return er;
}

uint32_t MsiViewExecute(uint32_t view, uint32_t record)
{
    GError *error = NULL;
    g_rec_mutex_lock(&lock);
    LibmsiQuery *q = QUERY(view);
    LibmsiRecord *rec = RECORD(record);
    uint32_t er = q == NULL || (record != 0 && rec == NULL) ? ERROR_INVALID_HANDLE
        : libmsi_query_execute(q, rec, &error) ? ERROR_SUCCESS : result(error, ERROR_FUNCTION_FAILED);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiViewFetch(uint32_t view, uint32_t *record)
{
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    LibmsiQuery *q = QUERY(view);
    LibmsiRecord *rec = q == NULL ? NULL : libmsi_query_fetch(q, &error);
    if (q == NULL)
        er = ERROR_INVALID_HANDLE;
    else if (rec == NULL)
        er = error == NULL ? ERROR_NO_MORE_ITEMS : result(error, ERROR_FUNCTION_FAILED);
    else
        *record = new_handle(rec, NULL, NULL);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiViewGetColumnInfo(uint32_t view, int32_t info, uint32_t *record)
{
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    LibmsiQuery *q = QUERY(view);
    LibmsiRecord *rec = q == NULL ? NULL : libmsi_query_get_column_info(q, (LibmsiColInfo)info, &error);
    if (q == NULL)
        er = ERROR_INVALID_HANDLE;
    else if (rec == NULL)
        er = result(error, ERROR_FUNCTION_FAILED);
    else
        *record = new_handle(rec, NULL, NULL);
    g_rec_mutex_unlock(&lock);
    return er;
}

/* the table a view's query selects from: the name after FROM */
static char *query_table(const char *sql)
{
    for (const char *p = sql; *p; p++)
    {
        if (g_ascii_strncasecmp(p, "from", 4) == 0 && (p == sql || g_ascii_isspace(p[-1]) || p[-1] == '`') &&
            (g_ascii_isspace(p[4]) || p[4] == '`'))
        {
            p += 4;
            while (g_ascii_isspace(*p) || *p == '`')
                p++;
            const char *end = p;
            while (g_ascii_isalnum(*end) || *end == '_' || *end == '.')
                end++;
            return end > p ? g_strndup(p, end - p) : NULL;
        }
    }
    return NULL;
}

/* copies a field of the view's record into the statement's parameters as its column's type (i, j: integer; v: stream) */
static void copy_field(LibmsiRecord *from, guint field, char type, LibmsiRecord *to, guint to_field)
{
    if (libmsi_record_is_null(from, field))
        return;
    type = g_ascii_tolower(type);
    if (type == 'i' || type == 'j')
        libmsi_record_set_int(to, to_field, libmsi_record_get_int(from, field));
    else if (type == 'v')
    {
        GInputStream *stream = libmsi_record_get_stream(from, field);
        goffset size = 0;
        if (g_seekable_seek(G_SEEKABLE(stream), 0, G_SEEK_END, NULL, NULL))
        {
            size = g_seekable_tell(G_SEEKABLE(stream));
            g_seekable_seek(G_SEEKABLE(stream), 0, G_SEEK_SET, NULL, NULL);
        }
        libmsi_record_set_stream(to, to_field, stream, size, NULL, NULL);
        g_object_unref(stream);
    }
    else
    {
        char *s = libmsi_record_get_string(from, field);
        libmsi_record_set_string(to, to_field, s);
        g_free(s);
    }
}

/* runs the statement with the given fields of the record as its parameters; a SELECT answers whether a row came */
static gboolean run(LibmsiDatabase *db, const char *sql, LibmsiRecord *record, const char *types, const guint *fields,
    guint count, gboolean *found, GError **error)
{
    LibmsiRecord *parameters = libmsi_record_new(count);
    for (guint i = 0; i < count; i++)
        copy_field(record, fields[i], types[fields[i] - 1], parameters, i + 1);
    LibmsiQuery *q = libmsi_query_new(db, sql, error);
    gboolean ok = q != NULL && libmsi_query_execute(q, parameters, error);
    if (ok && found != NULL)
    {
        LibmsiRecord *row = libmsi_query_fetch(q, NULL);
        *found = row != NULL;
        if (row != NULL)
            g_object_unref(row);
    }
    if (q != NULL)
    {
        libmsi_query_close(q, NULL);
        g_object_unref(q);
    }
    g_object_unref(parameters);
    return ok;
}

uint32_t MsiViewModify(uint32_t view, int32_t mode, uint32_t record)
{
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    LibmsiQuery *q = QUERY(view);
    LibmsiRecord *rec = RECORD(record);
    if (q == NULL || rec == NULL)
    {
        g_rec_mutex_unlock(&lock);
        return ERROR_INVALID_HANDLE;
    }
    if (mode != MSIMODIFY_INSERT && mode != MSIMODIFY_INSERT_TEMPORARY && mode != MSIMODIFY_UPDATE &&
        mode != MSIMODIFY_ASSIGN && mode != MSIMODIFY_REPLACE && mode != MSIMODIFY_DELETE)
    {
        g_rec_mutex_unlock(&lock);
        return ERROR_CALL_NOT_IMPLEMENTED;
    }
    LibmsiDatabase *db = handles[view].database;
    char *table = query_table(handles[view].sql);
    LibmsiRecord *names = libmsi_query_get_column_info(q, LIBMSI_COL_INFO_NAMES, NULL);
    LibmsiRecord *column_types = libmsi_query_get_column_info(q, LIBMSI_COL_INFO_TYPES, NULL);
    LibmsiRecord *keys = table == NULL ? NULL : libmsi_database_get_primary_keys(db, table, NULL);
    if (names == NULL || column_types == NULL || keys == NULL)
        er = ERROR_FUNCTION_FAILED;
    else
    {
        guint columns = libmsi_record_get_field_count(names), key_count = libmsi_record_get_field_count(keys);
        guint *key_fields = g_new0(guint, key_count), *value_fields = g_new0(guint, columns), *all = g_new0(guint, columns);
        guint value_count = 0;
        GString *types = g_string_new(""), *column_list = g_string_new(""), *wildcards = g_string_new(""), *set = g_string_new(""), *where = g_string_new("");
        for (guint c = 1; c <= columns; c++)
        {
            char *name = libmsi_record_get_string(names, c);
            gboolean key = FALSE;
            for (guint k = 1; k <= key_count; k++)
            {
                char *key_name = libmsi_record_get_string(keys, k);
                if (strcmp(name, key_name) == 0)
                {
                    key_fields[k - 1] = c;
                    key = TRUE;
                }
                g_free(key_name);
            }
            char *type = libmsi_record_get_string(column_types, c);
            g_string_append_c(types, type[0]);
            g_free(type);
            all[c - 1] = c;
            g_string_append_printf(column_list, "%s`%s`", c > 1 ? ", " : "", name);
            g_string_append_printf(wildcards, "%s?", c > 1 ? ", " : "");
            if (!key)
            {
                g_string_append_printf(set, "%s`%s` = ?", value_count > 0 ? ", " : "", name);
                value_fields[value_count++] = c;
            }
            g_free(name);
        }
        for (guint k = 1; k <= key_count; k++)
        {
            char *key_name = libmsi_record_get_string(keys, k);
            g_string_append_printf(where, "%s`%s` = ?", k > 1 ? " AND " : "", key_name);
            g_free(key_name);
            if (key_fields[k - 1] == 0)
                er = ERROR_FUNCTION_FAILED; /* the view holds not the whole key of its rows */
        }
        char *insert = g_strdup_printf("INSERT INTO `%s` (%s) VALUES (%s)%s", table, column_list->str, wildcards->str,
                                       mode == MSIMODIFY_INSERT_TEMPORARY ? " TEMPORARY" : "");
        char *update = g_strdup_printf("UPDATE `%s` SET %s WHERE %s", table, set->str, where->str);
        char *delete = g_strdup_printf("DELETE FROM `%s` WHERE %s", table, where->str);
        char *exists = g_strdup_printf("SELECT * FROM `%s` WHERE %s", table, where->str);
        guint *update_fields = g_new0(guint, value_count + key_count);
        memcpy(update_fields, value_fields, value_count * sizeof(guint));
        memcpy(update_fields + value_count, key_fields, key_count * sizeof(guint));
        gboolean ok = TRUE, found = FALSE;
        if (er == ERROR_SUCCESS && (mode == MSIMODIFY_ASSIGN || mode == MSIMODIFY_REPLACE))
            ok = run(db, exists, rec, types->str, key_fields, key_count, &found, &error);
        if (er == ERROR_SUCCESS && ok)
        {
            if (mode == MSIMODIFY_DELETE || (mode == MSIMODIFY_REPLACE && found))
                ok = run(db, delete, rec, types->str, key_fields, key_count, NULL, &error);
            if (ok && (mode == MSIMODIFY_UPDATE || (mode == MSIMODIFY_ASSIGN && found)) && value_count > 0)
                ok = run(db, update, rec, types->str, update_fields, value_count + key_count, NULL, &error);
            if (ok && (mode == MSIMODIFY_INSERT || mode == MSIMODIFY_INSERT_TEMPORARY || mode == MSIMODIFY_REPLACE ||
                       (mode == MSIMODIFY_ASSIGN && !found)))
                ok = run(db, insert, rec, types->str, all, columns, NULL, &error);
            if (!ok)
                er = result(error, ERROR_FUNCTION_FAILED);
        }
        g_free(insert);
        g_free(update);
        g_free(delete);
        g_free(exists);
        g_free(update_fields);
        g_free(key_fields);
        g_free(value_fields);
        g_free(all);
        g_string_free(types, TRUE);
        g_string_free(column_list, TRUE);
        g_string_free(wildcards, TRUE);
        g_string_free(set, TRUE);
        g_string_free(where, TRUE);
    }
    if (names != NULL)
        g_object_unref(names);
    if (column_types != NULL)
        g_object_unref(column_types);
    if (keys != NULL)
        g_object_unref(keys);
    g_free(table);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiDatabaseApplyTransformW(uint32_t database, const wchar *transform, int32_t error_conditions)
{
    GError *error = NULL;
    char *file = utf8(transform);
    g_rec_mutex_lock(&lock);
    LibmsiDatabase *db = DATABASE(database);
    uint32_t er = db == NULL ? ERROR_INVALID_HANDLE
        : libmsi_database_apply_transform(db, file, &error) ? ERROR_SUCCESS : result(error, ERROR_FUNCTION_FAILED);
    g_rec_mutex_unlock(&lock);
    g_free(file);
    return er;
}

uint32_t MsiDatabaseGenerateTransformW(uint32_t database, uint32_t reference, const wchar *transform, int32_t reserved1,
    int32_t reserved2)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

uint32_t MsiCreateTransformSummaryInfoW(uint32_t database, uint32_t reference, const wchar *transform,
    int32_t error_conditions, int32_t validation)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

uint32_t MsiCreateRecord(uint32_t count)
{
    g_rec_mutex_lock(&lock);
    uint32_t h = new_handle(libmsi_record_new(count), NULL, NULL);
    g_rec_mutex_unlock(&lock);
    return h;
}

int32_t MsiRecordIsNull(uint32_t record, uint32_t field)
{
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    int32_t null = rec == NULL || field > libmsi_record_get_field_count(rec) || libmsi_record_is_null(rec, field);
    g_rec_mutex_unlock(&lock);
    return null;
}

uint32_t MsiRecordGetFieldCount(uint32_t record)
{
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    uint32_t count = rec == NULL ? (uint32_t)-1 : libmsi_record_get_field_count(rec);
    g_rec_mutex_unlock(&lock);
    return count;
}

int32_t MsiRecordGetInteger(uint32_t record, uint32_t field)
{
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    int32_t value = rec == NULL ? (int32_t)LIBMSI_NULL_INT : libmsi_record_get_int(rec, field);
    g_rec_mutex_unlock(&lock);
    return value;
}

uint32_t MsiRecordSetInteger(uint32_t record, uint32_t field, int32_t value)
{
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    uint32_t er = rec == NULL ? ERROR_INVALID_HANDLE : libmsi_record_set_int(rec, field, value) ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiRecordGetStringW(uint32_t record, uint32_t field, wchar *buffer, uint32_t *size)
{
    uint32_t er;
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    if (rec == NULL)
        er = ERROR_INVALID_HANDLE;
    else
    {
        char *value = libmsi_record_get_string(rec, field);
        er = copy_out(value, buffer, size);
        g_free(value);
    }
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiRecordSetStringW(uint32_t record, uint32_t field, const wchar *value)
{
    char *s = utf8(value);
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    uint32_t er = rec == NULL ? ERROR_INVALID_HANDLE : libmsi_record_set_string(rec, field, s) ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
    g_rec_mutex_unlock(&lock);
    g_free(s);
    return er;
}

uint32_t MsiRecordSetStreamW(uint32_t record, uint32_t field, const wchar *path)
{
    char *file = utf8(path);
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    uint32_t er = rec == NULL ? ERROR_INVALID_HANDLE : libmsi_record_load_stream(rec, field, file) ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
    g_rec_mutex_unlock(&lock);
    g_free(file);
    return er;
}

/* a stream's size in bytes, an integer's 4, a string's length */
uint32_t MsiRecordDataSize(uint32_t record, uint32_t field)
{
    uint32_t size = 0;
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    GInputStream *stream = rec == NULL || libmsi_record_is_null(rec, field) ? NULL : libmsi_record_get_stream(rec, field);
    if (stream != NULL)
    {
        GSeekable *seekable = G_SEEKABLE(stream);
        goffset at = g_seekable_tell(seekable);
        if (g_seekable_seek(seekable, 0, G_SEEK_END, NULL, NULL))
            size = (uint32_t)g_seekable_tell(seekable);
        g_seekable_seek(seekable, at, G_SEEK_SET, NULL, NULL);
        size -= (uint32_t)at;
        g_object_unref(stream);
    }
    else if (rec != NULL && !libmsi_record_is_null(rec, field))
    {
        char *s = libmsi_record_get_string(rec, field);
        gint i = libmsi_record_get_int(rec, field);
        char *number = g_strdup_printf("%d", i);
        size = (guint)i != LIBMSI_NULL_INT && g_strcmp0(s, number) == 0 ? sizeof(int32_t) : (uint32_t)g_utf8_strlen(s == NULL ? "" : s, -1);
        g_free(number);
        g_free(s);
    }
    g_rec_mutex_unlock(&lock);
    return size;
}

/* reads on from where the last read of the stream ended */
uint32_t MsiRecordReadStream(uint32_t record, uint32_t field, char *buffer, uint32_t *size)
{
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    LibmsiRecord *rec = RECORD(record);
    GInputStream *stream = rec == NULL ? NULL : libmsi_record_get_stream(rec, field);
    if (rec == NULL)
        er = ERROR_INVALID_HANDLE;
    else if (stream == NULL || size == NULL)
        er = ERROR_INVALID_PARAMETER;
    else
    {
        gsize read = 0;
        if (buffer != NULL && !g_input_stream_read_all(stream, buffer, *size, &read, NULL, NULL))
            er = ERROR_FUNCTION_FAILED;
        *size = (uint32_t)read;
    }
    if (stream != NULL)
        g_object_unref(stream);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiGetSummaryInformationW(uint32_t database, const wchar *path, uint32_t update_count, uint32_t *summary)
{
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    LibmsiDatabase *db = DATABASE(database);
    LibmsiSummaryInfo *si = db == NULL ? NULL : libmsi_summary_info_new(db, update_count, &error);
    if (db == NULL)
        er = ERROR_INVALID_HANDLE;
    else if (si == NULL)
        er = result(error, ERROR_FUNCTION_FAILED);
    else
        *summary = new_handle(si, NULL, NULL);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiSummaryInfoGetPropertyW(uint32_t summary, uint32_t property, uint32_t *type, int32_t *value,
    int64_t *filetime, wchar *buffer, uint32_t *size)
{
    GError *error = NULL;
    uint32_t er = ERROR_SUCCESS;
    g_rec_mutex_lock(&lock);
    LibmsiSummaryInfo *si = SUMMARY(summary);
    if (si == NULL)
        er = ERROR_INVALID_HANDLE;
    else
    {
        switch (libmsi_summary_info_get_property_type(si, (LibmsiProperty)property, &error))
        {
        case LIBMSI_PROPERTY_TYPE_INT:
            *type = property == LIBMSI_PROPERTY_CODEPAGE ? VT_I2 : VT_I4;
            *value = libmsi_summary_info_get_int(si, (LibmsiProperty)property, &error);
            break;
        case LIBMSI_PROPERTY_TYPE_STRING:
            *type = VT_LPSTR;
            er = copy_out(libmsi_summary_info_get_string(si, (LibmsiProperty)property, &error), buffer, size);
            break;
        case LIBMSI_PROPERTY_TYPE_FILETIME:
            *type = VT_FILETIME;
            *filetime = (int64_t)libmsi_summary_info_get_filetime(si, (LibmsiProperty)property, &error);
            break;
        default:
            *type = VT_EMPTY;
        }
        if (error != NULL)
            er = result(error, ERROR_FUNCTION_FAILED);
    }
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiSummaryInfoSetPropertyW(uint32_t summary, uint32_t property, uint32_t type, int32_t value, int64_t *filetime,
    const wchar *text)
{
    GError *error = NULL;
    char *s = utf8(text);
    g_rec_mutex_lock(&lock);
    LibmsiSummaryInfo *si = SUMMARY(summary);
    gboolean ok = si != NULL &&
        (type == VT_LPSTR ? s != NULL && libmsi_summary_info_set_string(si, (LibmsiProperty)property, s, &error)
         : type == VT_FILETIME ? filetime != NULL && libmsi_summary_info_set_filetime(si, (LibmsiProperty)property, (guint64)*filetime, &error)
         : libmsi_summary_info_set_int(si, (LibmsiProperty)property, value, &error));
    uint32_t er = si == NULL ? ERROR_INVALID_HANDLE : ok ? ERROR_SUCCESS : error == NULL ? ERROR_INVALID_PARAMETER : result(error, ERROR_FUNCTION_FAILED);
    g_rec_mutex_unlock(&lock);
    g_free(s);
    return er;
}

/* writes the summary information into its database, which the database's commit then saves */
uint32_t MsiSummaryInfoPersist(uint32_t summary)
{
    GError *error = NULL;
    g_rec_mutex_lock(&lock);
    LibmsiSummaryInfo *si = SUMMARY(summary);
    uint32_t er = si == NULL ? ERROR_INVALID_HANDLE
        : libmsi_summary_info_persist(si, &error) ? ERROR_SUCCESS : result(error, ERROR_FUNCTION_FAILED);
    g_rec_mutex_unlock(&lock);
    return er;
}

uint32_t MsiLocateComponent(const void *component, void *path, void *size)
{
    return (uint32_t)INSTALLSTATE_UNKNOWN;
}

uint32_t MsiLocateComponentW(const void *component, void *path, void *size)
{
    return (uint32_t)INSTALLSTATE_UNKNOWN;
}
