using UnityEngine;

public static class MobileInputOption
{
    private static bool nowMobileInputByDirective
    {
        #if MOBILE_INPUT
        get
        {
            return true;
        }
        #else
          get
        {
            return false;
        }
#endif
    }

    static bool nowMobileInputDinamycs = false;

    public static bool NowMobileInputDinamycs
    {
        get
        {
            return nowMobileInputDinamycs;
        }
        set
        {
            nowMobileInputDinamycs = value;
        }
    }
}
