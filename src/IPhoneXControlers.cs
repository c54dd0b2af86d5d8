using UnityEngine;

public static class IPhoneXControlers
{
    // Portrait pixel sizes of the iPhone X-series screens: X/XS, XR, XS Max.
    private static readonly int[,] screenSizes = { { 1125, 2436 }, { 828, 1792 }, { 1242, 2688 } };

    public static bool IsIphoneIsXSerie()
    {
        for (int i = 0; i < screenSizes.GetLength(0); i++)
        {
            if (Screen.width == screenSizes[i, 0] && Screen.height == screenSizes[i, 1])
            {
                return true;
            }
        }
        return false;
    }
}
