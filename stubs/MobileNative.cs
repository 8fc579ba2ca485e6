//stand-in for the native share plug-in: prints what would be shared
using System;

public static class MobileNative
{
    public static void ShareMessage(string message) => Console.WriteLine("Share: " + message);
}
