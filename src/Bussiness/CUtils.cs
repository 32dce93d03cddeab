using System;

namespace jallaza.project.jyq.Bussiness
{
    class CUtils
    {
        public static void showHelp()
        {
            string strCurrentDir = Environment.CurrentDirectory;
            // The path is built from the process's current working directory, which need not be
            // the executable's folder.
            System.Diagnostics.Process.Start(strCurrentDir + "/doc/敬业签帮助中心.CHM");
        }
    }
}
