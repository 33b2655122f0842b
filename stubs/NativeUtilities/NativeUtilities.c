/* Replaces the maker's native crypto library (NativeUtilities) used by CryptoUtilities:
 * ARC4 (RC4) of strings (as uppercase hex) and of byte buffers in place, MD5 of a string as
 * lowercase hex, and _gcapi_crypt = MD5 hex of the key followed by each item. Returned strings
 * are malloc'd; the .NET marshaller frees them with free(). MD5 written from RFC 1321. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t h[4]; uint64_t n; unsigned char b[64]; } md5_t;
static const uint32_t K[64] = {
 0xd76aa478,0xe8c7b756,0x242070db,0xc1bdceee,0xf57c0faf,0x4787c62a,0xa8304613,0xfd469501,
 0x698098d8,0x8b44f7af,0xffff5bb1,0x895cd7be,0x6b901122,0xfd987193,0xa679438e,0x49b40821,
 0xf61e2562,0xc040b340,0x265e5a51,0xe9b6c7aa,0xd62f105d,0x02441453,0xd8a1e681,0xe7d3fbc8,
 0x21e1cde6,0xc33707d6,0xf4d50d87,0x455a14ed,0xa9e3e905,0xfcefa3f8,0x676f02d9,0x8d2a4c8a,
 0xfffa3942,0x8771f681,0x6d9d6122,0xfde5380c,0xa4beea44,0x4bdecfa9,0xf6bb4b60,0xbebfbc70,
 0x289b7ec6,0xeaa127fa,0xd4ef3085,0x04881d05,0xd9d4d039,0xe6db99e5,0x1fa27cf8,0xc4ac5665,
 0xf4292244,0x432aff97,0xab9423a7,0xfc93a039,0x655b59c3,0x8f0ccc92,0xffeff47d,0x85845dd1,
 0x6fa87e4f,0xfe2ce6e0,0xa3014314,0x4e0811a1,0xf7537e82,0xbd3af235,0x2ad7d2bb,0xeb86d391};
static const unsigned char R[16] = {7,12,17,22,5,9,14,20,4,11,16,23,6,10,15,21};

static void md5_block(uint32_t *h, const unsigned char *p) {
	uint32_t w[16], a = h[0], b = h[1], c = h[2], d = h[3], f, t; int i, g, r;
	for (i = 0; i < 16; i++)
		w[i] = p[4*i] | p[4*i+1] << 8 | p[4*i+2] << 16 | (uint32_t)p[4*i+3] << 24;
	for (i = 0; i < 64; i++) {
		if (i < 16)      { f = (b & c) | (~b & d); g = i; }
		else if (i < 32) { f = (d & b) | (~d & c); g = (5*i + 1) & 15; }
		else if (i < 48) { f = b ^ c ^ d;          g = (3*i + 5) & 15; }
		else             { f = c ^ (b | ~d);       g = (7*i) & 15; }
		r = R[(i >> 4) * 4 + (i & 3)];
		f += a + K[i] + w[g]; t = d; d = c; c = b; b += (f << r) | (f >> (32 - r)); a = t;
	}
	h[0] += a; h[1] += b; h[2] += c; h[3] += d;
}
static void md5_init(md5_t *m) {
	m->h[0] = 0x67452301; m->h[1] = 0xefcdab89; m->h[2] = 0x98badcfe; m->h[3] = 0x10325476; m->n = 0;
}
static void md5_update(md5_t *m, const void *data, size_t len) {
	const unsigned char *p = data;
	while (len--) { m->b[m->n++ & 63] = *p++; if (!(m->n & 63)) md5_block(m->h, m->b); }
}
static char *md5_hex(md5_t *m) {  /* finishes m; returns malloc'd lowercase hex */
	static const char hx[] = "0123456789abcdef";
	uint64_t bits = m->n * 8; unsigned char pad = 0x80, z = 0, lb[8], v; int i;
	char *s = malloc(33);
	md5_update(m, &pad, 1);
	while ((m->n & 63) != 56) md5_update(m, &z, 1);
	for (i = 0; i < 8; i++) lb[i] = (unsigned char)(bits >> (8*i));
	md5_update(m, lb, 8);
	if (!s) return NULL;
	for (i = 0; i < 16; i++) { v = m->h[i/4] >> (8*(i%4)); s[2*i] = hx[v >> 4]; s[2*i+1] = hx[v & 15]; }
	s[32] = 0;
	return s;
}

/* Standard RC4 with the key's bytes, applied in place. Returns 0 if key is null/empty. */
static int rc4(const char *key, unsigned char *d, size_t len) {
	unsigned char S[256], t; size_t k, n; unsigned i, j = 0;
	if (!key || !(k = strlen(key))) return 0;
	for (i = 0; i < 256; i++) S[i] = (unsigned char)i;
	for (i = 0; i < 256; i++) { j = (j + S[i] + (unsigned char)key[i % k]) & 255; t = S[i]; S[i] = S[j]; S[j] = t; }
	for (n = 0, i = j = 0; n < len; n++) {
		i = (i + 1) & 255; j = (j + S[i]) & 255; t = S[i]; S[i] = S[j]; S[j] = t;
		d[n] ^= S[(S[i] + S[j]) & 255];
	}
	return 1;
}
static int hexval(char c) {
	return c >= '0' && c <= '9' ? c - '0' : c >= 'A' && c <= 'F' ? c - 'A' + 10 : c >= 'a' && c <= 'f' ? c - 'a' + 10 : -1;
}

int _gcapi_arc4_byte_encrypt(const char *key, unsigned char *data, int data_len) {
	return data && data_len > 0 && rc4(key, data, (size_t)data_len) ? data_len : 0;
}
int _gcapi_arc4_byte_decrypt(const char *key, unsigned char *data, int data_len) {
	return _gcapi_arc4_byte_encrypt(key, data, data_len);
}
/* Plain text -> uppercase hex of the RC4 output; NULL on null/empty key or null data. */
char *_gcapi_arc4_encrypt(const char *key, const char *data) {
	static const char hx[] = "0123456789ABCDEF";
	size_t n, i; unsigned char *b; char *s;
	if (!data || !key || !*key) return NULL;
	n = strlen(data);
	if (!(b = malloc(n + 1))) return NULL;
	memcpy(b, data, n); rc4(key, b, n);
	if ((s = malloc(2*n + 1))) {
		for (i = 0; i < n; i++) { s[2*i] = hx[b[i] >> 4]; s[2*i+1] = hx[b[i] & 15]; }
		s[2*n] = 0;
	}
	free(b);
	return s;
}
/* Hex (either case) -> plain text; NULL on null/empty key, null data or invalid hex. */
char *_gcapi_arc4_decrypt(const char *key, const char *data) {
	size_t n, i; int hi, lo; char *s;
	if (!data || !key || !*key || ((n = strlen(data)) & 1)) return NULL;
	if (!(s = malloc(n/2 + 1))) return NULL;
	for (i = 0; i < n/2; i++) {
		if ((hi = hexval(data[2*i])) < 0 || (lo = hexval(data[2*i+1])) < 0) { free(s); return NULL; }
		s[i] = (char)(hi << 4 | lo);
	}
	s[n/2] = 0;
	rc4(key, (unsigned char *)s, n/2);
	return s;
}
char *_gcapi_md5_string(const char *str) {
	md5_t m; md5_init(&m);
	if (str) md5_update(&m, str, strlen(str));
	return md5_hex(&m);
}
/* MD5 hex of key followed by each item, no separator; null key/items count as empty. */
char *_gcapi_crypt(const char *key, const char **items, int num_items) {
	md5_t m; int i; md5_init(&m);
	if (key) md5_update(&m, key, strlen(key));
	for (i = 0; items && i < num_items; i++) if (items[i]) md5_update(&m, items[i], strlen(items[i]));
	return md5_hex(&m);
}
