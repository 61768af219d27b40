/*
 * Stand-in for the native identity-card toolkit and its devices, NOT the toolkit itself.
 *
 * The library's P/Invoke declarations (src/IdCard.cs) call a native toolkit that drives a card
 * reader, the card in it, a fingerprint sensor and a validation server. None of these exists
 * here, so this file simulates one card in one of two readers, a sensor that recognises the
 * card's enrolled fingers, and a validator for the responses it signs itself. It does no real
 * cryptography: signatures are keyed digests. Built by the test and example projects with
 * gcc -shared -fPIC into libDORMERAToolkit.dll.so (see stubs/DORMERAToolkit.targets).
 */
#include <dirent.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

/* Status codes. 245 is the code on which the library drops its connection. */
enum {
    OK = 0, NOT_INITIALIZED = 1, INVALID_PARAMETER = 2, READER_NOT_FOUND = 3, NO_CARD = 4,
    NO_CONNECTION = 5, PIN_WRONG = 6, PIN_BLOCKED = 7, NFC_MISMATCH = 8, FINGER_NOT_MATCHED = 9,
    SIGNATURE_INVALID = 10, FILE_NOT_FOUND = 11, FILE_WRITE = 12, BAD_DATA = 13, NO_LICENSE = 14,
    NO_CONFIG_CERT = 15, RESPONSE_INVALID = 16, NO_NETWORK = 17, NOT_ON_CARD = 18,
    READER_DISCONNECTED = 245
};

static const struct { int code; const char *text; } status_texts[] = {
    {OK, "Success"}, {NOT_INITIALIZED, "Toolkit is not initialized"},
    {INVALID_PARAMETER, "Invalid parameter"}, {READER_NOT_FOUND, "Reader not found"},
    {NO_CARD, "No card in the reader"}, {NO_CONNECTION, "No connection to the card is open"},
    {PIN_WRONG, "Wrong PIN"}, {PIN_BLOCKED, "PIN is blocked"},
    {NFC_MISMATCH, "NFC authentication parameters do not match the card"},
    {FINGER_NOT_MATCHED, "Finger not matched"}, {SIGNATURE_INVALID, "Signature is not valid"},
    {FILE_NOT_FOUND, "Input file not found"}, {FILE_WRITE, "Output file cannot be written"},
    {BAD_DATA, "Data cannot be read"}, {NO_LICENSE, "The stand-in holds no licence"},
    {NO_CONFIG_CERT, "The stand-in holds no config certificates"},
    {RESPONSE_INVALID, "Toolkit response validation failed"},
    {NO_NETWORK, "No network interface found"}, {NOT_ON_CARD, "The card does not hold this file"},
    {READER_DISCONNECTED, "Card reader disconnected"},
};

/* Structures laid out as the library's StructLayout declarations. */
typedef struct {
    char documentType[16], issuedCountry[16], cardNumber[16], idNumber[16], dateOfBirth[16];
    char gender[16], cardExpiryDate[16], nationality[16], fullName[32];
} MRZData;
typedef struct { char vg[64], lv[64], tls[64], ag[64], license[64]; } ConfigCertExpiryDate;
typedef struct {
    char countryCode[16], stateOrProvince[256], postalCode[16], locality[256], street[256];
} SignerLocation;
typedef struct {
    int signatureLevel, packagingMode;
    SignerLocation location;
    char tsaUrl[256], ocspUrl[256], certPath[256], encodedPin[512];
} SigningContext;
typedef struct { char ocspUrl[256], certPath[256]; int reportType, isDeattached; } VerificationContext;
typedef struct {
    char signReason[256], signerLocation[256], signerContactInfo[256];
    int signatureXAxis, signatureYAxis;
    char signatureImage[256], fontName[256], backgroundColor[16], fontColor[16];
    int fontSize;
    char signatureText[256];
    int signVisible, namePosition, pageNumber;
} PadesSignParams;
typedef struct {
    char service[256], action[256], requestId[256], nonce[256], correlationId[256], csn[256];
    char cardNumber[256], idNumber[256], timeStamp[256];
    int validityInterval;
} ToolkitResponseData;

enum { ENVELOPED = 1, ENVELOPING = 2, DETACHED = 3 };

/* ---- the simulated card ---- */
#define CSN "0A1B2C3D4E5F6071"
#define CARD_NUMBER "123456789"
#define ID_NUMBER "784197012345678"
#define BIRTH "700115"
#define EXPIRY "300630"
#define DEFAULT_PIN "1234"
#define PIN_TRIES 3

static const char *readers[] = {"Stand-in Reader 0", "Stand-in Reader 1"};
#define CARD_READER 1
static const unsigned char finger_ids[2] = {1, 2}, finger_indexes[2] = {9, 6};
static const char card_key[] = "stand-in card key " CSN;
static const char server_key[] = "stand-in validation server key";
static const char auth_cert[] = "Stand-in authentication certificate of card " CSN;
static const char sign_cert[] = "Stand-in signing certificate of card " CSN;

static char photo_b64[64], signature_b64[64], root_b64[96], auth_b64[96], sign_b64[96];

typedef struct { const char *tag; const char *val; } field_t;
typedef struct { const char *name; const field_t *f; int n; } section_t;
#define SECTION(name, f) {name, f, sizeof(f) / sizeof(f[0])}

static const field_t idn_f[] = {{"IdNumber", ID_NUMBER}, {"CardNumber", CARD_NUMBER}};
static const field_t root_f[] = {{"RootCertificate", root_b64}};
static const field_t nonmod_f[] = {
    {"IdType", "Citizen"}, {"IssueDate", "2020-07-01"}, {"ExpiryDate", "2030-06-30"},
    {"TitleEnglish", "Mr"}, {"FullNameEnglish", "Sample Card Holder"},
    {"FullNameArabic", "\xd8\xad\xd8\xa7\xd9\x85\xd9\x84 \xd8\xa7\xd9\x84\xd8\xa8\xd8\xb7\xd8\xa7\xd9\x82\xd8\xa9"},
    {"Gender", "M"}, {"NationalityEnglish", "United Arab Emirates"}, {"NationalityCode", "ARE"},
    {"DateOfBirth", "1970-01-15"}, {"PlaceOfBirthEnglish", "Dubai"}};
static const field_t mod_f[] = {
    {"OccupationCode", "2141"}, {"OccupationEnglish", "Engineer"}, {"FamilyId", "FAM-0042"},
    {"CompanyNameEnglish", "Sample Company"}, {"MaritalStatusCode", "2"},
    {"SponsorName", "Self"}, {"PassportNumber", "P1234567"},
    {"MotherFullNameEnglish", "Sample Mother Name"}};
static const field_t photo_f[] = {{"CardHolderPhoto", photo_b64}};
static const field_t sigimg_f[] = {{"HolderSignatureImage", signature_b64}};
static const field_t home_f[] = {
    {"EmiratesCode", "3"}, {"EmiratesDescEnglish", "Dubai"}, {"CityDescEnglish", "Dubai"},
    {"StreetEnglish", "Sample Street"}, {"POBOX", "12345"}, {"AreaDescEnglish", "Sample Area"},
    {"BuildingNameEnglish", "Sample Tower"}, {"FlatNo", "101"},
    {"ResidentPhoneNumber", "041234567"}, {"MobilePhoneNumber", "0501234567"},
    {"Email", "holder@example.invalid"}};
static const field_t work_f[] = {
    {"CompanyNameEnglish", "Sample Company"}, {"EmiratesCode", "1"},
    {"EmiratesDescEnglish", "Abu Dhabi"}, {"CityDescEnglish", "Abu Dhabi"}, {"POBOX", "54321"},
    {"LandPhoneNumber", "027654321"}, {"Email", "work@example.invalid"}};
/* Indexed by PublicDataEFType (1 to 8). */
static const section_t ef_sections[] = {
    {NULL, NULL, 0}, SECTION("IdnCn", idn_f), SECTION("RootCertificate", root_f),
    SECTION("NonModifiableData", nonmod_f), SECTION("ModifiableData", mod_f),
    SECTION("Photography", photo_f), SECTION("SignatureImage", sigimg_f),
    SECTION("HomeAddress", home_f), SECTION("WorkAddress", work_f)};

static const field_t head_f[] = {
    {"HolderIdNumber", ID_NUMBER}, {"FamilyId", "FAM-0042"}, {"EmirateNameEnglish", "Dubai"},
    {"FirstNameEnglish", "Sample"}, {"FatherNameEnglish", "Card"},
    {"GrandFatherNameEnglish", "Holder"}, {"NationalityCode", "ARE"},
    {"NationalityEnglish", "United Arab Emirates"}, {"Gender", "M"},
    {"DateOfBirth", "1970-01-15"}, {"PlaceOfBirthEnglish", "Dubai"},
    {"MotherFullNameEnglish", "Sample Mother Name"}};
static const field_t wife_f[] = {
    {"WifeIdNumber", "784197512345671"}, {"FullNameEnglish", "Sample Wife Name"},
    {"NationalityCode", "ARE"}, {"NationalityEnglish", "United Arab Emirates"}};
static const field_t child1_f[] = {
    {"ChildIdNumber", "784200012345672"}, {"FirstNameEnglish", "First"}, {"Gender", "F"},
    {"DateOfBirth", "2000-03-02"}, {"PlaceOfBirthEnglish", "Dubai"},
    {"MotherIdNumber", "784197512345671"}, {"MotherFullNameEnglish", "Sample Wife Name"}};
static const field_t child2_f[] = {
    {"ChildIdNumber", "784200412345673"}, {"FirstNameEnglish", "Second"}, {"Gender", "M"},
    {"DateOfBirth", "2004-11-20"}, {"PlaceOfBirthEnglish", "Sharjah"},
    {"MotherIdNumber", "784197512345671"}, {"MotherFullNameEnglish", "Sample Wife Name"}};
static const section_t head_s = SECTION("HeadOfFamily", head_f), wife_s = SECTION("Wife", wife_f);
static const section_t child_s[] = {SECTION("Child", child1_f), SECTION("Child", child2_f)};

static const field_t allergy_f[] = {
    {"resourceType", "Allergy"}, {"AllergyDisplay", "Penicillin"},
    {"AllergyRecordedDate", "2020-02-01"}};
static const field_t diagnosis_f[] = {
    {"resourceType", "Diagnosis"}, {"DiagnosisCode", "J45"}, {"DiagnosisDescription", "Asthma"},
    {"DiagnosisRecordedDate", "2019-05-10"}};
static const field_t blood_f[] = {
    {"resourceType", "BloodGroup"}, {"BloodGroup", "O+"}, {"RecordedDate", "2018-03-12"}};
static const field_t insurance_f[] = {
    {"resourceType", "Insurance"}, {"InsuranceName", "Sample Health Insurance"},
    {"InsuranceNumber", "INS-000123"}, {"InsuranceValidityStartDate", "2024-01-01"},
    {"InsuranceValidityEndDate", "2026-12-31"}};
static const section_t health_s[] = {
    SECTION("resource", allergy_f), SECTION("resource", diagnosis_f),
    SECTION("resource", blood_f), SECTION("resource", insurance_f)};

/* ---- state ---- */
static int initialized, language, next_handle = 1, pin_tries;
static char pin[64];
static unsigned long nonce_counter;
#define MAX_CONNECTIONS 8
static int conn_handle[MAX_CONNECTIONS], conn_reader[MAX_CONNECTIONS];

/* ---- helpers ---- */
typedef struct { char *p; size_t n, cap; } sb_t;

static void sb_add(sb_t *b, const void *s, size_t n)
{
    if (b->n + n + 1 > b->cap) {
        b->cap = (b->n + n + 1) * 2;
        b->p = realloc(b->p, b->cap);
    }
    memcpy(b->p + b->n, s, n);
    b->n += n;
    b->p[b->n] = 0;
}

static void sb_str(sb_t *b, const char *s) { sb_add(b, s, strlen(s)); }

static void sb_fmt(sb_t *b, const char *fmt, ...)
{
    char tmp[1024];
    va_list ap;
    va_start(ap, fmt);
    int n = vsnprintf(tmp, sizeof tmp, fmt, ap);
    va_end(ap);
    sb_add(b, tmp, n < (int)sizeof tmp ? (size_t)n : sizeof tmp - 1);
}

static void sb_esc(sb_t *b, const char *s, size_t n)
{
    for (size_t i = 0; i < n; i++) {
        if (s[i] == '<') sb_str(b, "&lt;");
        else if (s[i] == '>') sb_str(b, "&gt;");
        else if (s[i] == '&') sb_str(b, "&amp;");
        else sb_add(b, s + i, 1);
    }
}

static void sb_el(sb_t *b, const char *tag, const char *val)
{
    sb_fmt(b, "<%s>", tag);
    sb_esc(b, val ? val : "", val ? strlen(val) : 0);
    sb_fmt(b, "</%s>", tag);
}

static void sb_section(sb_t *b, const section_t *s)
{
    sb_fmt(b, "<%s>", s->name);
    for (int i = 0; i < s->n; i++) sb_el(b, s->f[i].tag, s->f[i].val);
    sb_fmt(b, "</%s>", s->name);
}

/* Hands a buffer to the caller, who releases it with FreeMemory. */
static int give(void *p, size_t n, void **out, int *outLen)
{
    if (out) *out = p; else free(p);
    if (outLen) *outLen = (int)n;
    return OK;
}

static int give_str(const char *s, void **out, int *outLen)
{
    size_t n = strlen(s);
    return give(memcpy(malloc(n + 1), s, n + 1), n, out, outLen);
}

/* Keyed digest: four FNV-1a lanes over key, data and lane number. Not cryptography. */
static void digest(const void *data, size_t n, const char *key, unsigned char out[32])
{
    const unsigned char *d = data;
    size_t kn = key ? strlen(key) : 0;
    for (int lane = 0; lane < 4; lane++) {
        unsigned long long h = 14695981039346656037ULL ^ (0x9E3779B97F4A7C15ULL * (lane + 1));
        for (size_t i = 0; i < kn; i++) h = (h ^ (unsigned char)key[i]) * 1099511628211ULL;
        for (size_t i = 0; i < n; i++) h = (h ^ d[i]) * 1099511628211ULL;
        h = (h ^ (unsigned)lane) * 1099511628211ULL;
        h ^= h >> 29; h *= 0xBF58476D1CE4E5B9ULL; h ^= h >> 32;
        for (int i = 0; i < 8; i++) out[lane * 8 + i] = (unsigned char)(h >> (8 * i));
    }
}

static void hex(const unsigned char *d, size_t n, char *out)
{
    for (size_t i = 0; i < n; i++) sprintf(out + 2 * i, "%02x", d[i]);
}

static int unhex(const char *s, unsigned char *out, size_t n)
{
    for (size_t i = 0; i < n; i++) {
        unsigned v;
        if (sscanf(s + 2 * i, "%2x", &v) != 1) return -1;
        out[i] = (unsigned char)v;
    }
    return 0;
}

static void base64(const void *data, size_t n, char *out)
{
    static const char t[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    const unsigned char *d = data;
    size_t o = 0;
    for (size_t i = 0; i < n; i += 3) {
        unsigned v = d[i] << 16 | (i + 1 < n ? d[i + 1] << 8 : 0) | (i + 2 < n ? d[i + 2] : 0);
        out[o++] = t[v >> 18 & 63];
        out[o++] = t[v >> 12 & 63];
        out[o++] = i + 1 < n ? t[v >> 6 & 63] : '=';
        out[o++] = i + 2 < n ? t[v & 63] : '=';
    }
    out[o] = 0;
}

static void now_utc(char out[21])
{
    time_t t = time(NULL);
    strftime(out, 21, "%Y-%m-%dT%H:%M:%SZ", gmtime(&t));
}

static int conn_index(int handle)
{
    for (int i = 0; i < MAX_CONNECTIONS; i++)
        if (handle != 0 && conn_handle[i] == handle) return i;
    return -1;
}

/* A per-card call: the handle must be open and its reader must hold the card. */
static int card_at(int handle)
{
    if (!initialized) return NOT_INITIALIZED;
    int i = conn_index(handle);
    if (i < 0) return READER_DISCONNECTED;
    return conn_reader[i] == CARD_READER ? OK : NO_CARD;
}

/* A call without a handle acts on the card of the open connection. */
static int open_card(void)
{
    if (!initialized) return NOT_INITIALIZED;
    for (int i = 0; i < MAX_CONNECTIONS; i++)
        if (conn_handle[i] && conn_reader[i] == CARD_READER) return OK;
    return NO_CONNECTION;
}

static int check_pin(const char *given, int len, int *attemptsLeft)
{
    int rc = open_card();
    if (rc) return rc;
    if (!given || len <= 0) return INVALID_PARAMETER;
    if (pin_tries == 0) rc = PIN_BLOCKED;
    else if ((size_t)len != strlen(pin) || memcmp(given, pin, len) != 0)
        rc = --pin_tries == 0 ? PIN_BLOCKED : PIN_WRONG;
    else pin_tries = PIN_TRIES;
    if (attemptsLeft) *attemptsLeft = pin_tries;
    return rc;
}

static int finger_matches(int index, int id)
{
    for (int i = 0; i < 2; i++)
        if (finger_indexes[i] == index && (id < 0 || finger_ids[i] == id)) return 1;
    return 0;
}

/* A fresh nonce: a keyed digest of a counter and the time. */
static void new_nonce(char out[33])
{
    char seed[64], ts[21];
    unsigned char d[32];
    now_utc(ts);
    snprintf(seed, sizeof seed, "%lu%s", ++nonce_counter, ts);
    digest(seed, strlen(seed), server_key, d);
    hex(d, 16, out);
}

/* Builds the signed XML answer: the envelope around body, and a signature over Message. */
static int respond(const char *service, const char *action, const char *requestId, int card,
                   const char *body, void **out, int *outLen)
{
    sb_t b = {0};
    char ts[21], nonce[33], sig[65];
    unsigned char d[32];
    now_utc(ts);
    new_nonce(nonce);
    sb_str(&b, "<Response><Message><Header>");
    sb_el(&b, "Service", service);
    sb_el(&b, "Action", action);
    if (requestId && *requestId) sb_el(&b, "RequestID", requestId);
    sb_el(&b, "Nonce", nonce);
    sb_el(&b, "CardSerialNumber", card ? CSN : "");
    sb_el(&b, "CardNumber", card ? CARD_NUMBER : "");
    sb_el(&b, "IDNumber", card ? ID_NUMBER : "");
    sb_el(&b, "Timestamp", ts);
    sb_el(&b, "ValidityInterval", "300");
    sb_str(&b, "</Header><Body><ResponseStatus>Success</ResponseStatus>");
    if (body) sb_str(&b, body);
    sb_str(&b, "</Body></Message>");
    digest(b.p + 10, b.n - 10, server_key, d);
    hex(d, 32, sig);
    sb_fmt(&b, "<Signature>%s</Signature></Response>", sig);
    return give(b.p, b.n, out, outLen);
}

/* Answers with body and frees it. */
static int respond_sb(const char *service, const char *action, const char *requestId,
                      sb_t *body, void **out, int *outLen)
{
    int rc = respond(service, action, requestId, 1, body->p, out, outLen);
    free(body->p);
    return rc;
}

static int read_file(const char *path, unsigned char **data, size_t *n)
{
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f) return FILE_NOT_FOUND;
    sb_t b = {0};
    char buf[4096];
    size_t r;
    sb_add(&b, "", 0);
    while ((r = fread(buf, 1, sizeof buf, f)) > 0) sb_add(&b, buf, r);
    fclose(f);
    *data = (unsigned char *)b.p;
    *n = b.n;
    return OK;
}

static int write_file(const char *path, const void *d, size_t n, const void *d2, size_t n2)
{
    FILE *f = path ? fopen(path, "wb") : NULL;
    if (!f) return FILE_WRITE;
    fwrite(d, 1, n, f);
    fwrite(d2, 1, n2, f);
    return fclose(f) == 0 ? OK : FILE_WRITE;
}

/* Signature of a file's content at a signing time: a keyed digest of its digest and the time. */
static void file_signature(const void *d, size_t n, const char *ts, unsigned char out[32])
{
    unsigned char buf[52];
    digest(d, n, NULL, buf);
    memcpy(buf + 32, ts, 20);
    digest(buf, sizeof buf, card_key, out);
}

static int file_verify(const void *d, size_t n, const unsigned char sig[32], const char *ts,
                       void **report, int *reportLen)
{
    unsigned char expected[32];
    char t[21];
    memcpy(t, ts, 20);
    t[20] = 0;
    file_signature(d, n, t, expected);
    if (memcmp(expected, sig, 32) != 0) return SIGNATURE_INVALID;
    return give_str(t, report, reportLen);
}

/* A detached signature: the file signature followed by the signing time. */
static void detached_sign(const void *d, size_t n, const char *ts, void **signature,
                          int *signatureLength)
{
    unsigned char *out = malloc(52);
    file_signature(d, n, ts, out);
    memcpy(out + 32, ts, 20);
    give(out, 52, signature, signatureLength);
}

static int detached_verify(const void *d, size_t n, const unsigned char *signature,
                           int signatureLength, void **report, int *reportLen)
{
    return signature && signatureLength == 52
           ? file_verify(d, n, signature, (const char *)signature + 32, report, reportLen)
           : SIGNATURE_INVALID;
}

static int signing_time_answer(const char *service, const char *ts, void **out, int *outLen)
{
    sb_t b = {0};
    sb_el(&b, "SigningTime", ts);
    return respond_sb(service, "Sign", NULL, &b, out, outLen);
}

/* ---- exported calls ---- */
EXPORT int Initialize(int inProcessMode, const char *configParams)
{
    (void)inProcessMode; (void)configParams;
    memset(conn_handle, 0, sizeof conn_handle);
    strcpy(pin, DEFAULT_PIN);
    pin_tries = PIN_TRIES;
    base64("stand-in holder photo " CSN, strlen("stand-in holder photo " CSN), photo_b64);
    base64("stand-in signature " CSN, strlen("stand-in signature " CSN), signature_b64);
    base64("stand-in root certificate", strlen("stand-in root certificate"), root_b64);
    base64(auth_cert, strlen(auth_cert), auth_b64);
    base64(sign_cert, strlen(sign_cert), sign_b64);
    initialized = 1;
    return OK;
}

EXPORT int Cleanup(void)
{
    if (!initialized) return NOT_INITIALIZED;
    memset(conn_handle, 0, sizeof conn_handle);
    initialized = 0;
    return OK;
}

EXPORT int SetSDKLanguage(int sdkLanguage) { language = sdkLanguage; return OK; }

EXPORT int GetToolkitVersion(int *major, int *minor, int *patch)
{
    if (!initialized) return NOT_INITIALIZED;
    *major = 1; *minor = 0; *patch = 0;
    return OK;
}

EXPORT int FreeMemory(void *buffer) { free(buffer); return OK; }

EXPORT int CleanupEFDataMemory(void) { return OK; }

EXPORT char *GetStatusMessage(int status)
{
    for (size_t i = 0; i < sizeof status_texts / sizeof status_texts[0]; i++)
        if (status_texts[i].code == status) return strdup(status_texts[i].text);
    return NULL;
}

EXPORT int ListReaders(void **list, int *length, int *count)
{
    if (!initialized) return NOT_INITIALIZED;
    sb_t b = {0};
    for (int i = 0; i < 2; i++) sb_add(&b, readers[i], strlen(readers[i]) + 1);
    *count = 2;
    return give(b.p, b.n, list, length);
}

EXPORT int GetConnectedReaderAndSerialNumber(void **reader, int *readerLength, void **serial,
                                             int *serialLength)
{
    if (!initialized) return NOT_INITIALIZED;
    give_str(readers[CARD_READER], reader, readerLength);
    return give_str(CSN, serial, serialLength);
}

EXPORT int Connect(const char *readerName, int *handle)
{
    if (!initialized) return NOT_INITIALIZED;
    for (int r = 0; r < 2; r++) {
        if (!readerName || strcmp(readerName, readers[r]) != 0) continue;
        for (int i = 0; i < MAX_CONNECTIONS; i++) {
            if (conn_handle[i]) continue;
            conn_handle[i] = *handle = next_handle++;
            conn_reader[i] = r;
            return OK;
        }
    }
    return READER_NOT_FOUND;
}

EXPORT int Disconnect(int handle)
{
    int i = conn_index(handle);
    if (i >= 0) conn_handle[i] = 0;
    return OK;
}

EXPORT int GetInterfaceType(int handle, int *interfaceType)
{
    int rc = card_at(handle);
    if (!rc) *interfaceType = 1;
    return rc;
}

EXPORT int GetSMMode(int *smMode)
{
    if (!initialized) return NOT_INITIALIZED;
    *smMode = 2;
    return OK;
}

EXPORT int GetCardVersion(int handle, int *version)
{
    int rc = card_at(handle);
    if (!rc) *version = 3;
    return rc;
}

EXPORT int GetCSN(int handle, void **csn, int *length)
{
    int rc = card_at(handle);
    return rc ? rc : give_str(CSN, csn, length);
}

/* Reads a TD1 MRZ: three lines of 30 characters, with or without line breaks. */
static int parse_mrz(const char *text, MRZData *m)
{
    char s[91];
    int n = 0;
    for (const char *p = text; p && *p; p++) {
        if (*p == '\r' || *p == '\n') continue;
        if (n == 90 || !((*p >= 'A' && *p <= 'Z') || (*p >= '0' && *p <= '9') || *p == '<'))
            return BAD_DATA;
        s[n++] = *p;
    }
    if (n != 90) return BAD_DATA;
    memset(m, 0, sizeof *m);
    struct { char *dst; int from, len; } parts[] = {
        {m->documentType, 0, 2}, {m->issuedCountry, 2, 3}, {m->cardNumber, 5, 9},
        {m->idNumber, 15, 15}, {m->dateOfBirth, 30, 6}, {m->gender, 37, 1},
        {m->cardExpiryDate, 38, 6}, {m->nationality, 45, 3}, {m->fullName, 60, 30}};
    for (size_t i = 0; i < sizeof parts / sizeof parts[0]; i++) {
        char *d = parts[i].dst;
        int o = 0;
        for (int k = 0; k < parts[i].len; k++) {
            char c = s[parts[i].from + k];
            if (c == '<') c = ' ';
            if (c == ' ' && (o == 0 || d[o - 1] == ' ')) continue;
            d[o++] = c;
        }
        while (o > 0 && d[o - 1] == ' ') o--;
        d[o] = 0;
    }
    return OK;
}

EXPORT int ParseMRZData(const char *mrz, MRZData *data)
{
    if (!initialized) return NOT_INITIALIZED;
    return parse_mrz(mrz, data);
}

EXPORT int SetNfcAuthenticationParams(int handle, const char *cardNumber, const char *dateOfBirth,
                                      const char *expiryDate, const char *mrz)
{
    int rc = card_at(handle);
    if (rc) return rc;
    MRZData m;
    if (mrz) {
        if (parse_mrz(mrz, &m)) return BAD_DATA;
        cardNumber = m.cardNumber; dateOfBirth = m.dateOfBirth; expiryDate = m.cardExpiryDate;
    }
    if (!cardNumber || !dateOfBirth || !expiryDate) return INVALID_PARAMETER;
    if (strcmp(cardNumber, CARD_NUMBER) || strcmp(dateOfBirth, BIRTH) || strcmp(expiryDate, EXPIRY))
        return NFC_MISMATCH;
    return OK;
}

EXPORT int CheckCardStatus(int handle, const char *requestId, void **response, int *length)
{
    int rc = card_at(handle);
    if (rc) return rc;
    char today[21];
    now_utc(today);
    sb_t b = {0};
    sb_el(&b, "CardStatus", strncmp(today, "2030-06-30", 10) <= 0 ? "Active" : "Expired");
    return respond_sb("CheckCardStatus", "Check", requestId, &b, response, length);
}

EXPORT int IsCardGenuine(int handle, const char *requestId, int *attemptsLeft, void **response,
                         int *length)
{
    (void)attemptsLeft;
    int rc = card_at(handle);
    if (rc) return rc;
    sb_t b = {0};
    sb_el(&b, "CardStatus", "Genuine");
    return respond_sb("IsCardGenuine", "Check", requestId, &b, response, length);
}

EXPORT int ReadPublicData(int handle, const char *requestId, int nonModifiable, int modifiable,
                          int photo, int signatureImage, int address, void **response, int *length)
{
    int rc = card_at(handle);
    if (rc) return rc;
    sb_t b = {0};
    sb_str(&b, "<PublicData>");
    sb_el(&b, "IdNumber", ID_NUMBER);
    sb_el(&b, "CardNumber", CARD_NUMBER);
    if (nonModifiable) sb_section(&b, &ef_sections[3]);
    if (modifiable) sb_section(&b, &ef_sections[4]);
    if (photo) sb_el(&b, "CardHolderPhoto", photo_b64);
    if (signatureImage) sb_el(&b, "HolderSignatureImage", signature_b64);
    if (address) {
        sb_section(&b, &ef_sections[7]);
        sb_section(&b, &ef_sections[8]);
    }
    sb_str(&b, "</PublicData>");
    return respond_sb("ReadPublicData", "Read", requestId, &b, response, length);
}

/* An EF's fields as bytes: the EF type, then per field its 1-based number, a two-byte
 * big-endian length and the value. */
EXPORT int ReadPublicDataEF(int handle, int efType, int validateSignature, void **data, int *length)
{
    (void)validateSignature;
    int rc = card_at(handle);
    if (rc) return rc;
    if (efType < 1 || efType > 8) return INVALID_PARAMETER;
    const section_t *s = &ef_sections[efType];
    sb_t b = {0};
    unsigned char head[3] = {(unsigned char)efType};
    sb_add(&b, head, 1);
    for (int i = 0; i < s->n; i++) {
        size_t n = strlen(s->f[i].val);
        head[0] = (unsigned char)(i + 1); head[1] = (unsigned char)(n >> 8); head[2] = (unsigned char)n;
        sb_add(&b, head, 3);
        sb_add(&b, s->f[i].val, n);
    }
    return give(b.p, b.n, data, length);
}

EXPORT int ParseEFData(const unsigned char *data, int length, void **response, int *responseLength)
{
    if (!initialized) return NOT_INITIALIZED;
    if (!data || length < 1 || data[0] < 1 || data[0] > 8) return BAD_DATA;
    const section_t *s = &ef_sections[data[0]];
    sb_t b = {0};
    sb_fmt(&b, "<%s>", s->name);
    for (int p = 1; p < length;) {
        if (p + 3 > length || data[p] < 1 || data[p] > s->n) { free(b.p); return BAD_DATA; }
        int tag = data[p] - 1, n = data[p + 1] << 8 | data[p + 2];
        if (p + 3 + n > length) { free(b.p); return BAD_DATA; }
        sb_fmt(&b, "<%s>", s->f[tag].tag);
        sb_esc(&b, (const char *)data + p + 3, n);
        sb_fmt(&b, "</%s>", s->f[tag].tag);
        p += 3 + n;
    }
    sb_fmt(&b, "</%s>", s->name);
    return give(b.p, b.n, response, responseLength);
}

EXPORT int PrepareRequest(int handle, const char *requestId, void **response, int *length)
{
    int rc = handle ? card_at(handle) : (initialized ? OK : NOT_INITIALIZED);
    if (rc) return rc;
    if (!requestId || !*requestId) return INVALID_PARAMETER;
    char nonce[33];
    sb_t b = {0};
    new_nonce(nonce);
    sb_str(&b, "<Request>");
    sb_el(&b, "RequestID", requestId);
    sb_el(&b, "Nonce", nonce);
    if (handle) sb_el(&b, "CardSerialNumber", CSN);
    sb_str(&b, "</Request>");
    return give(b.p, b.n, response, length);
}

EXPORT int GetPKICertificates(const char *encodedPin, int pinLength, int *attemptsLeft,
                              void **response, int *length)
{
    int rc = check_pin(encodedPin, pinLength, attemptsLeft);
    if (rc) return rc;
    sb_t b = {0};
    sb_el(&b, "AuthenticationCertificate", auth_b64);
    sb_el(&b, "SignatureCertificate", sign_b64);
    return respond_sb("GetPKICertificates", "Read", NULL, &b, response, length);
}

EXPORT int AuthenticatePKI(const char *encodedPin, int pinLength, int *attemptsLeft,
                           void **response, int *length)
{
    int rc = check_pin(encodedPin, pinLength, attemptsLeft);
    return rc ? rc : respond("AuthenticatePKI", "Authenticate", NULL, 1, NULL, response, length);
}

static void data_signature(const unsigned char *data, int n, int dataHash, unsigned char out[32])
{
    unsigned char h[32];
    if (!dataHash) digest(data, n, NULL, h);
    digest(dataHash ? data : h, dataHash ? (size_t)n : 32, card_key, out);
}

static int sign(const char *service, const unsigned char *data, int n, int dataHash,
                const char *encodedPin, int pinLength, int *attemptsLeft, void **response,
                int *length)
{
    int rc = check_pin(encodedPin, pinLength, attemptsLeft);
    if (rc) return rc;
    if (!data || n <= 0) return INVALID_PARAMETER;
    unsigned char s[32];
    char b64[48];
    data_signature(data, n, dataHash, s);
    base64(s, 32, b64);
    sb_t b = {0};
    sb_el(&b, "Signature", b64);
    return respond_sb(service, "Sign", NULL, &b, response, length);
}

EXPORT int SignData(const unsigned char *data, int n, int dataHash, const char *encodedPin,
                    int pinLength, int *attemptsLeft, void **response, int *length)
{
    return sign("SignData", data, n, dataHash, encodedPin, pinLength, attemptsLeft, response, length);
}

EXPORT int SignChallenge(const unsigned char *data, int n, int dataHash, const char *encodedPin,
                         int pinLength, int *attemptsLeft, void **response, int *length)
{
    return sign("SignChallenge", data, n, dataHash, encodedPin, pinLength, attemptsLeft, response,
                length);
}

EXPORT int VerifySignature(const unsigned char *data, int n, const unsigned char *signature,
                           int signatureLength, const unsigned char *certificate,
                           int certificateLength, int dataHash)
{
    if (!initialized) return NOT_INITIALIZED;
    if (!data || n <= 0 || !signature || !certificate) return INVALID_PARAMETER;
    unsigned char s[32];
    data_signature(data, n, dataHash, s);
    if ((size_t)certificateLength != strlen(sign_cert) ||
        memcmp(certificate, sign_cert, certificateLength) != 0 || signatureLength != 32 ||
        memcmp(signature, s, 32) != 0)
        return SIGNATURE_INVALID;
    return OK;
}

EXPORT int GetFingerIndex(int handle, unsigned char *id1, unsigned char *index1,
                          unsigned char *id2, unsigned char *index2)
{
    int rc = card_at(handle);
    if (rc) return rc;
    *id1 = finger_ids[0]; *index1 = finger_indexes[0];
    *id2 = finger_ids[1]; *index2 = finger_indexes[1];
    return OK;
}

static int biometric(const char *service, int handle, const char *requestId, int index, int id,
                     void **response, int *length)
{
    int rc = card_at(handle);
    if (rc) return rc;
    if (!finger_matches(index, id)) return FINGER_NOT_MATCHED;
    sb_t b = {0};
    sb_el(&b, "MatchStatus", "Matched");
    return respond_sb(service, "Authenticate", requestId, &b, response, length);
}

EXPORT int AuthenticateBiometricOnServer(int handle, const char *requestId, int fingerIndex,
                                         int sensorTimeout, void **response, int *length)
{
    (void)sensorTimeout;
    return biometric("AuthenticateBiometricOnServer", handle, requestId, fingerIndex, -1,
                     response, length);
}

EXPORT int AuthenticateBiometricOnCard(int handle, const char *requestId, int fingerIndex,
                                       int fingerId, int sensorTimeout, int *attemptsLeft,
                                       void **response, int *length)
{
    (void)sensorTimeout; (void)attemptsLeft;
    return biometric("AuthenticateBiometricOnCard", handle, requestId, fingerIndex, fingerId,
                     response, length);
}

EXPORT int AuthenticateCardAndBiometric(int handle, const char *requestId, int fingerIndex,
                                        int sensorTimeout, void **response, int *length)
{
    (void)sensorTimeout;
    return biometric("AuthenticateCardAndBiometric", handle, requestId, fingerIndex, -1,
                     response, length);
}

/* Sets a new PIN after a finger match (index -1: without one); unblock also clears the block. */
static int set_pin(const char *service, const char *newPin, int pinLength, int index, int id,
                   int unblock, int *attemptsLeft, void **response, int *length)
{
    int rc = open_card();
    if (rc) return rc;
    if (!newPin || pinLength <= 0 || pinLength >= (int)sizeof pin) return INVALID_PARAMETER;
    if (index >= 0 && !finger_matches(index, id)) return FINGER_NOT_MATCHED;
    if (pin_tries == 0 && !unblock) {
        if (attemptsLeft) *attemptsLeft = 0;
        return PIN_BLOCKED;
    }
    memcpy(pin, newPin, pinLength);
    pin[pinLength] = 0;
    pin_tries = PIN_TRIES;
    return respond(service, "Update", NULL, 1, NULL, response, length);
}

EXPORT int ResetPINEx(const char *newPin, int pinLength, int fingerIndex, int fingerId,
                      int sensorTimeout, int *attemptsLeft, void **response, int *length)
{
    (void)sensorTimeout;
    return set_pin("ResetPIN", newPin, pinLength, fingerIndex, fingerId, 0, attemptsLeft,
                   response, length);
}

EXPORT int UnblockPINEx(const char *newPin, int pinLength, int fingerIndex, int fingerId,
                        int sensorTimeout, int *attemptsLeft, void **response, int *length)
{
    (void)sensorTimeout;
    return set_pin("UnblockPIN", newPin, pinLength, fingerIndex, fingerId, 1, attemptsLeft,
                   response, length);
}

EXPORT int ResetPINWithoutAuthenticateBiometric(const char *newPin, int pinLength,
                                                int *attemptsLeft, void **response, int *length)
{
    return set_pin("ResetPIN", newPin, pinLength, -1, -1, 0, attemptsLeft, response, length);
}

EXPORT int ReadFamilyBookData(const char *encodedPin, int pinLength, int *attemptsLeft,
                              void **response, int *length)
{
    int rc = check_pin(encodedPin, pinLength, attemptsLeft);
    if (rc) return rc;
    sb_t b = {0};
    sb_str(&b, "<FamilyBook>");
    sb_section(&b, &head_s);
    sb_str(&b, "<WifeData>");
    sb_section(&b, &wife_s);
    sb_str(&b, "</WifeData><ChildData>");
    sb_section(&b, &child_s[0]);
    sb_section(&b, &child_s[1]);
    sb_str(&b, "</ChildData></FamilyBook>");
    return respond_sb("ReadFamilyBookData", "Read", NULL, &b, response, length);
}

EXPORT int ReadData(int handle, int fileType, const char *requestId, void **response, int *length)
{
    int rc = card_at(handle);
    if (rc) return rc;
    sb_t b = {0};
    if (fileType == 0 || fileType == 1) {
        sb_str(&b, "<HealthData>");
        for (int i = 0; i < 4; i++) sb_section(&b, &health_s[i]);
        sb_el(&b, "OrganDonor", "No");
        sb_str(&b, "</HealthData>");
    }
    else if (fileType >= 2 && fileType <= 4) sb_section(&b, &ef_sections[fileType + 2]);
    else if (fileType == 5) sb_section(&b, &head_s);
    else if (fileType == 6) sb_section(&b, &wife_s);
    else if (fileType == 10 || fileType == 11) sb_section(&b, &child_s[fileType - 10]);
    else return NOT_ON_CARD;
    return respond_sb("ReadData", "Read", requestId, &b, response, length);
}

EXPORT int UpdateData(int handle, int containerType, const char *requestId, void **response,
                      int *length)
{
    int rc = card_at(handle);
    if (rc) return rc;
    if (containerType < 1 || containerType > 4) return NOT_ON_CARD;
    return respond("UpdateData", "Update", requestId, 1, NULL, response, length);
}

/* The MAC address of this machine's first non-loopback network interface, by name. */
static int device_id(char out[32])
{
    DIR *dir = opendir("/sys/class/net");
    struct dirent *e;
    char best[256] = "";
    out[0] = 0;
    while (dir && (e = readdir(dir)) != NULL) {
        char path[512], mac[32] = "";
        if (e->d_name[0] == '.' || strcmp(e->d_name, "lo") == 0) continue;
        snprintf(path, sizeof path, "/sys/class/net/%s/address", e->d_name);
        FILE *f = fopen(path, "r");
        if (!f) continue;
        if (fscanf(f, "%31s", mac) == 1 && strcmp(mac, "00:00:00:00:00:00") != 0 &&
            (!best[0] || strcmp(e->d_name, best) < 0)) {
            snprintf(best, sizeof best, "%s", e->d_name);
            strcpy(out, mac);
        }
        fclose(f);
    }
    if (dir) closedir(dir);
    return out[0] ? OK : NO_NETWORK;
}

EXPORT int GetDeviceID(void **response, int *length)
{
    char mac[32];
    if (!initialized) return NOT_INITIALIZED;
    int rc = device_id(mac);
    return rc ? rc : give_str(mac, response, length);
}

EXPORT int RegisterDevice(const char *userId, const char *password, const char *deviceReferenceId,
                          void **response, int *length)
{
    char mac[32], id[33];
    unsigned char d[32];
    if (!initialized) return NOT_INITIALIZED;
    if (!userId || !password || !deviceReferenceId) return INVALID_PARAMETER;
    int rc = device_id(mac);
    if (rc) return rc;
    sb_t b = {0};
    sb_fmt(&b, "%s|%s", deviceReferenceId, mac);
    digest(b.p, b.n, server_key, d);
    hex(d, 16, id);
    b.n = 0;
    sb_el(&b, "DeviceRegistrationID", id);
    rc = respond("RegisterDevice", "Register", NULL, 0, b.p, response, length);
    free(b.p);
    return rc;
}

EXPORT int GetDataProtectionKey(void **key, int *keyLength, void **modulus, int *modulusLength,
                                void **exponent, int *exponentLength)
{
    if (!initialized) return NOT_INITIALIZED;
    unsigned char k[32], m[64];
    char mhex[129];
    digest("data protection key", 19, server_key, k);
    digest(k, 32, server_key, m);
    digest(m, 32, server_key, m + 32);
    hex(m, 64, mhex);
    give(memcpy(malloc(32), k, 32), 32, key, keyLength);
    give_str(mhex, modulus, modulusLength);
    return give_str("010001", exponent, exponentLength);
}

EXPORT int GetLicenseExpiryDate(void **expiryDate, int *length)
{
    (void)expiryDate; (void)length;
    return initialized ? NO_LICENSE : NOT_INITIALIZED;
}

EXPORT int GetConfigCertificateExpiryDate(ConfigCertExpiryDate *dates)
{
    (void)dates;
    return initialized ? NO_CONFIG_CERT : NOT_INITIALIZED;
}

/* ---- file signatures ---- */
#define SIG_OPEN "<Signature Id=\"StandIn\">"
#define SIG_TAIL_LEN (16 + 64 + 17 + 13 + 20 + 14 + 12)
#define PDF_MARK "\n%StandIn-Signature "

/* <SignatureValue>hex</SignatureValue><SigningTime>time</SigningTime></Signature> */
static void xml_tail(const unsigned char sig[32], const char *ts, char out[SIG_TAIL_LEN + 1])
{
    char h[65];
    hex(sig, 32, h);
    sprintf(out, "<SignatureValue>%s</SignatureValue><SigningTime>%s</SigningTime></Signature>", h, ts);
}

static int parse_tail(const char *t, size_t avail, unsigned char sig[32], char ts[21])
{
    if (avail < SIG_TAIL_LEN || strncmp(t, "<SignatureValue>", 16) != 0 ||
        unhex(t + 16, sig, 32) != 0 || strncmp(t + 80, "</SignatureValue><SigningTime>", 30) != 0 ||
        strncmp(t + 130, "</SigningTime></Signature>", 26) != 0)
        return SIGNATURE_INVALID;
    memcpy(ts, t + 110, 20);
    ts[20] = 0;
    return OK;
}

/* Pins to check for the signing calls come from the signing context. */
static int context_pin(const SigningContext *c, int *attemptsLeft)
{
    return check_pin(c->encodedPin, (int)strnlen(c->encodedPin, sizeof c->encodedPin), attemptsLeft);
}

EXPORT int PadesSignEx(const SigningContext *ctx, const char *pdf, const char *signedPdf,
                       const PadesSignParams *params, int *attemptsLeft, void **response,
                       int *length)
{
    unsigned char *d, s[32];
    size_t n;
    char ts[21], h[65];
    int rc = context_pin(ctx, attemptsLeft);
    if (rc || (rc = read_file(pdf, &d, &n))) return rc;
    now_utc(ts);
    file_signature(d, n, ts, s);
    hex(s, 32, h);
    sb_t t = {0};
    sb_str(&t, PDF_MARK);
    sb_fmt(&t, "%s %s Reason=%s; Location=%s\n", h, ts, params->signReason, params->signerLocation);
    rc = write_file(signedPdf, d, n, t.p, t.n);
    free(d);
    free(t.p);
    return rc ? rc : signing_time_answer("PadesSign", ts, response, length);
}

EXPORT int PadesVerify(const VerificationContext *ctx, const char *signedPdf, void **report,
                       int *length)
{
    (void)ctx;
    unsigned char *d, s[32];
    size_t n, m = strlen(PDF_MARK);
    if (!initialized) return NOT_INITIALIZED;
    int rc = read_file(signedPdf, &d, &n);
    if (rc) return rc;
    rc = SIGNATURE_INVALID;
    for (size_t p = n >= m ? n - m + 1 : 0; p-- > 0;) {
        if (memcmp(d + p, PDF_MARK, m) != 0) continue;
        const char *t = (const char *)d + p + m;
        if (n - p - m >= 85 && unhex(t, s, 32) == 0 && t[64] == ' ')
            rc = file_verify(d, p, s, t + 65, report, length);
        break;
    }
    free(d);
    return rc;
}

EXPORT int XadesSignEx(const SigningContext *ctx, const char *xml, const char *signedXml,
                       void **signature, int *signatureLength, int *attemptsLeft, void **response,
                       int *length)
{
    unsigned char *d, s[32];
    size_t n;
    char ts[21], tail[SIG_TAIL_LEN + 1];
    int rc = context_pin(ctx, attemptsLeft);
    if (rc || (rc = read_file(xml, &d, &n))) return rc;
    now_utc(ts);
    if (ctx->packagingMode == DETACHED) detached_sign(d, n, ts, signature, signatureLength);
    else {
        sb_t b = {0};
        file_signature(d, n, ts, s);
        xml_tail(s, ts, tail);
        if (ctx->packagingMode == ENVELOPING) {
            /* An XML declaration stays in front of the enveloping Signature element. */
            char *end = strncmp((char *)d, "<?xml", 5) == 0 ? strstr((char *)d, "?>") : NULL;
            size_t decl = end ? (size_t)(end + 2 - (char *)d) : 0;
            sb_add(&b, d, decl);
            sb_str(&b, SIG_OPEN "<Object>");
            sb_add(&b, d + decl, n - decl);
            sb_str(&b, "</Object>");
            sb_str(&b, tail);
        }
        else {
            size_t close = n;
            while (close > 1 && !(d[close - 2] == '<' && d[close - 1] == '/')) close--;
            if (close <= 1) rc = BAD_DATA;
            else {
                sb_add(&b, d, close - 2);
                sb_str(&b, SIG_OPEN);
                sb_str(&b, tail);
                sb_add(&b, d + close - 2, n - close + 2);
            }
        }
        if (!rc) rc = write_file(signedXml, b.p, b.n, "", 0);
        free(b.p);
    }
    free(d);
    return rc ? rc : signing_time_answer("XadesSign", ts, response, length);
}

EXPORT int XadesVerify(const VerificationContext *ctx, const char *xml,
                       const unsigned char *signature, int signatureLength, void **report,
                       int *length)
{
    unsigned char *d, s[32];
    size_t n, o = strlen(SIG_OPEN);
    char ts[21];
    if (!initialized) return NOT_INITIALIZED;
    int rc = read_file(xml, &d, &n);
    if (rc) return rc;
    if (ctx->isDeattached) {
        rc = detached_verify(d, n, signature, signatureLength, report, length);
        free(d);
        return rc;
    }
    char *p = strstr((char *)d, SIG_OPEN);
    rc = SIGNATURE_INVALID;
    if (p && strncmp(p + o, "<Object>", 8) == 0) {
        size_t at = p - (char *)d, start = at + o + 8, end = n - SIG_TAIL_LEN - 9;
        if (n >= start + 9 + SIG_TAIL_LEN && !parse_tail((char *)d + end + 9, SIG_TAIL_LEN, s, ts)
            && strncmp((char *)d + end, "</Object>", 9) == 0) {
            memmove(d + at, d + start, end - start);
            rc = file_verify(d, at + end - start, s, ts, report, length);
        }
    }
    else if (p && !parse_tail(p + o, n - (p - (char *)d) - o, s, ts)) {
        size_t at = p - (char *)d, cut = o + SIG_TAIL_LEN;
        memmove(d + at, d + at + cut, n - at - cut);
        rc = file_verify(d, n - cut, s, ts, report, length);
    }
    free(d);
    return rc;
}

EXPORT int CadesSignEx(const SigningContext *ctx, const char *input, void **signature,
                       int *signatureLength, int *attemptsLeft, void **response, int *length)
{
    unsigned char *d;
    size_t n;
    char ts[21];
    int rc = context_pin(ctx, attemptsLeft);
    if (rc || (rc = read_file(input, &d, &n))) return rc;
    now_utc(ts);
    detached_sign(d, n, ts, signature, signatureLength);
    free(d);
    return signing_time_answer("CadesSign", ts, response, length);
}

EXPORT int CadesVerify(const VerificationContext *ctx, const char *input,
                       const unsigned char *signature, int signatureLength, void **report,
                       int *length)
{
    (void)ctx;
    unsigned char *d;
    size_t n;
    if (!initialized) return NOT_INITIALIZED;
    int rc = read_file(input, &d, &n);
    if (rc) return rc;
    rc = detached_verify(d, n, signature, signatureLength, report, length);
    free(d);
    return rc;
}

/* ---- response validation ---- */
static void header_value(const char *header, const char *tag, char *out, size_t size)
{
    char open[64], close[64];
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    const char *a = strstr(header, open), *b = a ? strstr(a, close) : NULL;
    size_t n = b ? (size_t)(b - a - strlen(open)) : 0;
    if (n >= size) n = size - 1;
    memcpy(out, a ? a + strlen(open) : "", n);
    out[n] = 0;
}

EXPORT int ValidateToolkitResponse(int inProcessMode, const char *response,
                                   const unsigned char *certificate, int certificateLength,
                                   const unsigned char *chain, int chainLength, int chainValidation,
                                   int *status, void **errorMessage, int *errorMessageLength,
                                   ToolkitResponseData *data)
{
    (void)inProcessMode; (void)certificate; (void)certificateLength; (void)chain;
    (void)chainLength; (void)chainValidation;
    if (!initialized) return NOT_INITIALIZED;
    const char *reason = "Response is not signed";
    const char *m = response ? strstr(response, "<Message>") : NULL;
    const char *e = m ? strstr(m, "</Message>") : NULL;
    const char *s = e ? strstr(e, "<Signature>") : NULL;
    unsigned char given[32], expected[32];
    if (s && strlen(s) >= 11 + 64 && unhex(s + 11, given, 32) == 0) {
        digest(m, e + 10 - m, server_key, expected);
        reason = "Response signature does not match its message";
        if (memcmp(given, expected, 32) == 0) {
            size_t hn = e - m;
            char *header = memcpy(malloc(hn + 1), m, hn);
            header[hn] = 0;
            char *body = strstr(header, "<Body>");
            if (body) *body = 0;
            char interval[32];
            memset(data, 0, sizeof *data);
            header_value(header, "Service", data->service, 256);
            header_value(header, "Action", data->action, 256);
            header_value(header, "RequestID", data->requestId, 256);
            header_value(header, "Nonce", data->nonce, 256);
            header_value(header, "CorrelationID", data->correlationId, 256);
            header_value(header, "CardSerialNumber", data->csn, 256);
            header_value(header, "CardNumber", data->cardNumber, 256);
            header_value(header, "IDNumber", data->idNumber, 256);
            header_value(header, "Timestamp", data->timeStamp, 256);
            header_value(header, "ValidityInterval", interval, sizeof interval);
            data->validityInterval = atoi(interval);
            free(header);
            *status = 0;
            return OK;
        }
    }
    *status = 1;
    give_str(reason, errorMessage, errorMessageLength);
    return RESPONSE_INVALID;
}
