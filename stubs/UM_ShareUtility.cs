// Stand-in for the native share sheet plug-in: logs what would be shared.
using System;
using UnityEngine;

public static class UM_ShareUtility
{
    public static void TwitterShare(string text, Texture2D image)
    {
        Console.WriteLine("Twitter share: {0} [{1}x{2}]", text, image.width, image.height);
    }

    public static void FacebookShare(string text, Texture2D image)
    {
        Console.WriteLine("Facebook share: {0} [{1}x{2}]", text, image.width, image.height);
    }
}
