/*
 * Stand-in for the vendor's LCD update library GvLcdFwUpdate.dll, for the tests on Linux only.
 * It is not the real driver: no I2C bus is touched. It simulates one LCD controller that answers
 * at the IAP address 108 and walks through the modes that the update steps expect.
 * The test project builds it with cc -shared -fPIC under the name GvLcdFwUpdate.dll.
 * Every call returns 0 on success and nonzero otherwise.
 */

#define IAP_ADDRESS 108

enum { MODE_AP, MODE_IAP, MODE_ERASE };

static int m_nMode = MODE_AP;
static int m_nAPFileSize = 0;

unsigned int I2CInitial(int nIAPCodeSize)
{
    return nIAPCodeSize > 0 ? 0 : 1;
}

unsigned int I2CReadFWVersion(int nAPAddress, int nAPDataSize, int nI2CSpeed, float *pfFWVersion)
{
    *pfFWVersion = 1.0f;
    return 0;
}

unsigned int I2CAPChangeToIAP(int nAPAddress)
{
    m_nMode = MODE_IAP;
    return 0;
}

unsigned int I2CIAPChangeToErase12ByteMode(int nIAPAddress)
{
    if (nIAPAddress != IAP_ADDRESS || m_nMode != MODE_IAP)
    {
        return 1;
    }
    m_nMode = MODE_ERASE;
    return 0;
}

unsigned int I2CIAPSetAPFlashTable(int nAPFileSize)
{
    if (nAPFileSize <= 0)
    {
        return 1;
    }
    m_nAPFileSize = nAPFileSize;
    return 0;
}

unsigned int I2CIAPSubmitCRCAP(int nIAPAddress)
{
    return (nIAPAddress == IAP_ADDRESS && m_nMode == MODE_ERASE && m_nAPFileSize > 0) ? 0 : 1;
}

unsigned int I2CIAPFlashAP12ByteMode(int nIAPAddress)
{
    return (nIAPAddress == IAP_ADDRESS && m_nMode == MODE_ERASE && m_nAPFileSize > 0) ? 0 : 1;
}

unsigned int I2CIAPChangeToAP(int nIAPAddress)
{
    if (nIAPAddress != IAP_ADDRESS)
    {
        return 1;
    }
    m_nMode = MODE_AP;
    return 0;
}
