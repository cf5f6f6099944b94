/*
 * 代替医保中心的客户端接口库 HG_Interface（071 YBInterface.YBFuntion 以 DllImport 调用）。
 * 医保中心：init 的地址为本机上的一个文件夹，文件夹存在即“连上”中心，否则连不上。
 * 中心对功能号 F 的答复写在该文件夹的 F.txt：
 *   refuse=原因          中心拒绝（run 返回 -1，getmessage 为原因）
 *   [结果集名]           其后每行一条记录：名=值|名=值|...
 * 没有 F.txt 时中心不受理（run 返回 -1）；F.txt 为空则受理且无结果集。每次 run 把收到的参数写入 F.in（一行一个：结果集|行|名=值）。
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define MAXH 4096
#define MAXSETS 16
#define MAXROWS 64
#define LINE 4096

typedef struct { char name[64]; int rows; char *row[MAXROWS]; } rset;

typedef struct {
    int used, ready, started, ran;
    char dir[1024], func[64], cur[64], msg[1024], exc[1024];
    char *in; size_t inlen;
    rset sets[MAXSETS]; int nsets, set, pos;
} hg;

static hg *h[MAXH + 1];

static hg *get(int i) { return (i > 0 && i <= MAXH && h[i] && h[i]->used) ? h[i] : NULL; }

static void clear(hg *p)
{
    for (int s = 0; s < p->nsets; s++)
        for (int r = 0; r < p->sets[s].rows; r++) free(p->sets[s].row[r]);
    p->nsets = 0; p->set = -1; p->pos = 0;
    free(p->in); p->in = NULL; p->inlen = 0;
    p->msg[0] = p->exc[0] = p->cur[0] = 0;
}

int newinterface(void)
{
    for (int i = 1; i <= MAXH; i++)
        if (!h[i] || !h[i]->used) {
            if (!h[i]) h[i] = malloc(sizeof(hg));
            memset(h[i], 0, sizeof(hg));
            h[i]->used = 1; h[i]->set = -1;
            return i;
        }
    return -1;
}

int setdebug(int i, int flag, const char *direct) { return get(i) ? 1 : -1; }

int init(int i, const char *url, int port, const char *func)
{
    hg *p = get(i); struct stat st;
    if (!p) return -1;
    if (!url || stat(url, &st) != 0 || !S_ISDIR(st.st_mode)) {
        snprintf(p->msg, sizeof p->msg, "连接医保中心失败：%s:%d", url ? url : "", port);
        return -1;
    }
    snprintf(p->dir, sizeof p->dir, "%s", url);
    p->ready = 1;
    return 1;
}

int newinterfacewithinit(const char *url, int port, const char *func)
{
    int i = newinterface();
    if (i > 0) init(i, url, port, func);
    return i;
}

void destoryinterface(int i)
{
    hg *p = get(i);
    if (p) { clear(p); p->used = 0; }
}

int start(int i, const char *funcid)
{
    hg *p = get(i);
    if (!p) return -1;
    clear(p);
    p->started = p->ran = 0;
    if (!p->ready) { snprintf(p->msg, sizeof p->msg, "未连接医保中心"); return -1; }
    snprintf(p->func, sizeof p->func, "%s", funcid);
    p->started = 1;
    return 1;
}

int put(int i, int row, const char *name, const char *value)
{
    hg *p = get(i); char line[LINE];
    if (!p || !p->started) return -1;
    int n = snprintf(line, sizeof line, "%s|%d|%s=%s\n", p->cur, row, name, value ? value : "");
    p->in = realloc(p->in, p->inlen + n + 1);
    memcpy(p->in + p->inlen, line, n + 1);
    p->inlen += n;
    return 1;
}

int setresultset(int i, const char *rsname)
{
    hg *p = get(i);
    if (!p) return -1;
    if (!p->ran) { snprintf(p->cur, sizeof p->cur, "%s", rsname); return 1; }
    for (int s = 0; s < p->nsets; s++)
        if (strcmp(p->sets[s].name, rsname) == 0) { p->set = s; p->pos = 0; return 1; }
    p->set = -1;
    snprintf(p->msg, sizeof p->msg, "没有结果集 %s", rsname);
    return -1;
}

int run(int i)
{
    hg *p = get(i); char path[1200], line[LINE]; FILE *f;
    if (!p || !p->started) return -1;
    snprintf(path, sizeof path, "%s/%s.in", p->dir, p->func);
    if ((f = fopen(path, "w"))) { if (p->in) fputs(p->in, f); fclose(f); }
    p->ran = 1;
    snprintf(path, sizeof path, "%s/%s.txt", p->dir, p->func);
    if (!(f = fopen(path, "r"))) { snprintf(p->msg, sizeof p->msg, "医保中心没有答复 %s", p->func); return -1; }
    int result = 1;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncmp(line, "refuse=", 7) == 0) {
            snprintf(p->msg, sizeof p->msg, "%.1000s", line + 7);
            result = -1;
            break;
        }
        if (line[0] == '[' && p->nsets < MAXSETS) {
            rset *s = &p->sets[p->nsets++];
            line[strcspn(line, "]")] = 0;
            snprintf(s->name, sizeof s->name, "%.63s", line + 1);
            s->rows = 0;
        } else if (line[0] && p->nsets > 0) {
            rset *s = &p->sets[p->nsets - 1];
            if (s->rows < MAXROWS) s->row[s->rows++] = strdup(line);
        }
    }
    fclose(f);
    return result;
}

int getrowcount(int i)
{
    hg *p = get(i);
    return (p && p->set >= 0) ? p->sets[p->set].rows : 0;
}

int nextrow(int i)
{
    hg *p = get(i);
    if (!p || p->set < 0 || p->pos + 1 >= p->sets[p->set].rows) return 0;
    p->pos++;
    return 1;
}

/* 当前行的第 index 个字段（从 1 起）；name 为空时按 want 名查找 */
static int field(hg *p, int index, const char *want, char *name, char *value)
{
    if (!p || p->set < 0 || p->pos >= p->sets[p->set].rows) return -1;
    const char *r = p->sets[p->set].row[p->pos];
    int k = 0;
    while (*r) {
        const char *end = strchr(r, '|'); if (!end) end = r + strlen(r);
        const char *eq = memchr(r, '=', end - r);
        k++;
        if (eq) {
            size_t nl = eq - r;
            if ((want && strlen(want) == nl && strncasecmp(r, want, nl) == 0) || (!want && k == index)) {
                if (name) { memcpy(name, r, nl); name[nl] = 0; }
                memcpy(value, eq + 1, end - eq - 1); value[end - eq - 1] = 0;
                return 1;
            }
        }
        r = *end ? end + 1 : end;
    }
    return -1;
}

int getbyname(int i, const char *name, char *value)
{
    hg *p = get(i);
    if (value) value[0] = 0;
    return value ? field(p, 0, name, NULL, value) : -1;
}

int getbyindex(int i, int index, char *name, char *value)
{
    hg *p = get(i);
    if (value) value[0] = 0;
    return value ? field(p, index, NULL, name, value) : -1;
}

static int text(const char *src, char *buf)
{
    if (buf) strcpy(buf, src);
    return (int)strlen(src);
}

int getmessage(int i, char *msg) { hg *p = get(i); return p ? text(p->msg, msg) : 0; }

int getexception(int i, char *err) { hg *p = get(i); return p ? text(p->exc, err) : 0; }
