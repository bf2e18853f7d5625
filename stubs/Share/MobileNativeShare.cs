// Stand-in for the native share plugin (headless): a share is one "[device] share ..." line on standard output.
using System;

namespace EasyMobile
{
    public static class MobileNativeShare
    {
        public static void ShareScreenshot(string filename, string title, string message)
        {
            Console.WriteLine("[device] share screenshot {0} \"{1}\" \"{2}\"", filename, title, message);
        }
    }
}
