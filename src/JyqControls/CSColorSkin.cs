/*
 * Holds the colors, and in one case images, that make up a skin. CSColorSkin carries only title,
 * window-background and menu colors, while CImgSkin adds a skin bitmap and an icon. Each
 * constructor copies its arguments straight into public, mutable fields without checking them.
 */
using System.Drawing;

namespace jallaza.project.jyq.JyqControls {
	/// <summary>
	/// 定义颜色的皮肤，控件只可以使用颜色。
	/// </summary>
	/// <seealso cref="jallaza.project.jyq.Models.ModelSkin"/>
	/// <seealso cref="jallaza.project.jyq.Models.ModelData.setting"/>
	public class CSColorSkin
	{
		public Color	colorTitle;															//标题颜色
		public Color	colorWinBack;														//窗口的颜色（在皮肤窗口之外的背景色）
		public Color	colorMenuBack;														//菜单颜色

		/// <summary>
		/// 按皮肤配色创建一个颜色皮肤
		/// </summary>
        public CSColorSkin(Color colorTitleIn, 	Color colorWinBackIn, Color colorMenuBackIn) 
		{
			colorTitle		=	colorTitleIn;
			colorWinBack  	=	colorWinBackIn;
			colorMenuBack	=	colorMenuBackIn;
		}
	}

	/// <summary>
	/// Same three colors as CSColorSkin, plus a skin image and an icon image.
	/// </summary>
	public class CImgSkin {
		public Color colorTitle;															//标题颜色
		public Color colorWinBack;															//窗口的颜色（在皮肤窗口之外的背景色）
		public Color colorMenuBack;															//菜单颜色
		public Bitmap img;																	//皮肤图片
		public Bitmap iconSkin;

        /// <summary>
        /// Stores the bitmap references as given, with no null check; winSkinIn ends up in img.
        /// </summary>
        public CImgSkin(Color colorTitleIn,Color colorWinBackIn, Color colorMenuBackIn,  Bitmap winSkinIn, Bitmap iconSkinIn) {
			colorTitle	= colorTitleIn;
			colorWinBack= colorWinBackIn;
			colorMenuBack=colorMenuBackIn;
			img			= winSkinIn;
			iconSkin	= iconSkinIn;
		}
	}
}
