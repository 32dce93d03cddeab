/*
 * Exposes the application's skin pictures, buttons and icons as static properties that load an
 * embedded resource by name on each read. Icons come through getIcon as .ico resources; every
 * bitmap property goes through Resource1.getBitmap, so those pictures are .png resources under the
 * same name prefix. No property caches its result, so each read opens the resource stream again
 * and builds a new object.
 */
using System.Drawing;
using jallaza.project.jyq.Resources;

namespace jallaza.project.jyq.Properties
{
    /// <summary>
    /// The skin pictures, buttons and icons of the application, embedded from Resources/.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Builds the manifest name from a fixed prefix plus the .ico extension, so getIcon("jyq")
        /// looks up "jyq.Resources.jyq.ico". The name must match the embedded resource exactly. If
        /// none matches, GetManifestResourceStream returns null and constructing the Icon throws.
        /// </summary>
        internal static Icon getIcon(string name)
        {
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("jyq.Resources." + name + ".ico"));
        }

        public static Icon jyq { get { return getIcon("jyq"); } }
        public static Icon alpha { get { return getIcon("alpha"); } }
        /// <summary>
        /// The bitmap properties from here down are loaded by Resource1.getBitmap, so each name
        /// must exist as an embedded .png rather than an .ico.
        /// </summary>
        public static Bitmap blueflower { get { return Resource1.getBitmap("blueflower"); } }
        public static Bitmap bulefolwers_bg { get { return Resource1.getBitmap("bulefolwers_bg"); } }
        public static Bitmap button_bgSel { get { return Resource1.getBitmap("button_bgSel"); } }
        public static Bitmap cyanrose { get { return Resource1.getBitmap("cyanrose"); } }
        public static Bitmap cyanrose_bg { get { return Resource1.getBitmap("cyanrose_bg"); } }
        public static Bitmap lockbg { get { return Resource1.getBitmap("lockbg"); } }
        public static Bitmap log_login { get { return Resource1.getBitmap("log_login"); } }
        public static Bitmap log_warn { get { return Resource1.getBitmap("log_warn"); } }
        public static Bitmap orangerose { get { return Resource1.getBitmap("orangerose"); } }
        public static Bitmap orangerose_bg { get { return Resource1.getBitmap("orangerose_bg"); } }
        public static Bitmap pinkrose { get { return Resource1.getBitmap("pinkrose"); } }
        public static Bitmap pinkrose2 { get { return Resource1.getBitmap("pinkrose2"); } }
        public static Bitmap pinkrose2_bg { get { return Resource1.getBitmap("pinkrose2_bg"); } }
        public static Bitmap pinkrose_bg { get { return Resource1.getBitmap("pinkrose_bg"); } }
        public static Bitmap purplerose { get { return Resource1.getBitmap("purplerose"); } }
        public static Bitmap purplerose_bg { get { return Resource1.getBitmap("purplerose_bg"); } }
        public static Bitmap button_sure { get { return Resource1.getBitmap("button_sure"); } }
        public static Bitmap button_cancel { get { return Resource1.getBitmap("button_cancel"); } }
    }
}
