/*
 * Loads the images of the toolbar, tag bar and team views from PNGs embedded in the assembly. Each
 * static property passes its own name to getBitmap, which maps it to one manifest resource.
 * Properties.Resources uses the same getBitmap for its skin bitmaps, so both classes share one
 * naming rule. Nothing is cached: every read of a property builds a fresh Bitmap, and each call
 * site gets its own copy to keep or dispose.
 */
using System.Drawing;

namespace jallaza.project.jyq.Resources
{
    /// <summary>
    /// The images of the toolbar, tag bar and team views, embedded from Resources/*.png.
    /// </summary>
    public class Resource1
    {
        /// <summary>
        /// Forms the manifest name as "jyq.Resources." + name + ".png", so getBitmap("tag_add")
        /// reads "jyq.Resources.tag_add.png". The name is case-sensitive and must match the
        /// embedded resource. An unknown name makes GetManifestResourceStream return null, and
        /// constructing the Bitmap then throws instead of returning an empty image.
        /// </summary>
        internal static Bitmap getBitmap(string name)
        {
            return new Bitmap(typeof(Resource1).Assembly.GetManifestResourceStream("jyq.Resources." + name + ".png"));
        }

        /// <summary>
        /// Every property passes a string equal to its own name, so renaming an image file requires
        /// changing both the property and this string.
        /// </summary>
        public static Bitmap Tools_group { get { return getBitmap("Tools_group"); } }
        public static Bitmap Tools_lock { get { return getBitmap("Tools_lock"); } }
        public static Bitmap alphTip { get { return getBitmap("alphTip"); } }
        public static Bitmap group_Editor_log { get { return getBitmap("group_Editor_log"); } }
        public static Bitmap plateform_pc { get { return getBitmap("plateform_pc"); } }
        public static Bitmap setting_thank { get { return getBitmap("setting_thank"); } }
        public static Bitmap skin_selected { get { return getBitmap("skin_selected"); } }
        public static Bitmap tag_add { get { return getBitmap("tag_add"); } }
        public static Bitmap tag_edge { get { return getBitmap("tag_edge"); } }
        public static Bitmap tag_logTime { get { return getBitmap("tag_logTime"); } }
        public static Bitmap tools_close { get { return getBitmap("tools_close"); } }
        public static Bitmap tools_cloud { get { return getBitmap("tools_cloud"); } }
        public static Bitmap tools_cloud_download1 { get { return getBitmap("tools_cloud_download1"); } }
        public static Bitmap tools_cloud_notConn { get { return getBitmap("tools_cloud_notConn"); } }
        public static Bitmap tools_cloud_upload1 { get { return getBitmap("tools_cloud_upload1"); } }
        public static Bitmap tools_help { get { return getBitmap("tools_help"); } }
        public static Bitmap tools_login { get { return getBitmap("tools_login"); } }
        public static Bitmap tools_more { get { return getBitmap("tools_more"); } }
        public static Bitmap tools_search { get { return getBitmap("tools_search"); } }
        public static Bitmap tools_setting { get { return getBitmap("tools_setting"); } }
        public static Bitmap tools_skin { get { return getBitmap("tools_skin"); } }
        public static Bitmap tools_synicForce { get { return getBitmap("tools_synicForce"); } }
        public static Bitmap tools_toggle { get { return getBitmap("tools_toggle"); } }
        public static Bitmap tools_toggle_close { get { return getBitmap("tools_toggle_close"); } }
        public static Bitmap tools_unlock { get { return getBitmap("tools_unlock"); } }
        public static Bitmap userInfo_default { get { return getBitmap("userInfo_default"); } }
        public static Bitmap userInfo_wxGzh { get { return getBitmap("userInfo_wxGzh"); } }
    }
}
