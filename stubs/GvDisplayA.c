/*
 * Stand-in for the vendor's display library GvDisplayA.dll, for the tests on Linux only.
 * It is not the real driver: it reads no hardware and reports one fixed graphics card.
 * The test project builds it with cc -shared -fPIC under the name GvDisplayA.dll.
 */
#include <string.h>

/* Laid out as GVDISP_VGA_LOC and GVDISP_VGA_INFO marshal (char as one byte under CharSet.Ansi). */
typedef struct
{
    unsigned char acBus;
    unsigned char acDevice;
    unsigned char acFunction;
} GVDISP_VGA_LOC;

typedef struct
{
    int nNumCards;
    int nCardTypes[10];
    int nMemorySizes[10];
    unsigned short wVIDs[10];
    unsigned short wDIDs[10];
    unsigned short wSSIDs[10];
    unsigned short wSVIDs[10];
    char szDevInsPath[1000];
    char szDevDescs[640];
    char szDrvDates[320];
    char szDrvVersions[320];
    GVDISP_VGA_LOC stLocs[10];
} GVDISP_VGA_INFO;

unsigned int GvInitDispLib(void)
{
    return 0;
}

unsigned int GvFreeDispLib(void)
{
    return 0;
}

/* Fills the first slot of each array and text buffer with the one card. */
unsigned int GvGetVgaInfo(GVDISP_VGA_INFO *pInfo)
{
    memset(pInfo, 0, sizeof(GVDISP_VGA_INFO));
    pInfo->nNumCards = 1;
    pInfo->wSSIDs[0] = 0x01A3;
    strcpy(pInfo->szDevDescs, "Stand-in graphics card");
    strcpy(pInfo->szDrvDates, "2026-01-01");
    strcpy(pInfo->szDrvVersions, "1.0.0.0");
    return 0;
}
