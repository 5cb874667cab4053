/*
 * Supplies the colors that a WinForms tool strip or menu renderer asks for, each one chosen from
 * Program.DarkMode at the moment it is read, so a single instance serves both light and dark mode.
 * The highlight and border overrides forward to other overrides and therefore follow the mode too.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FLM
{
	/// <summary>
	/// Task Dialog and menu colors in both light and dark mode.
	/// </summary>
	internal sealed class ColorTable : ProfessionalColorTable
	{
		// Dark
		public static Color Dark = Color.FromArgb(30, 30, 30),
			LessDark = Color.FromArgb(50, 50, 50), MoreDim = Color.FromArgb(70, 70, 70);

		/// <summary>
		/// Highlights reuse the middle of the matching gradient, so they change with the mode.
		/// </summary>
		public override Color ButtonSelectedHighlight => ButtonSelectedGradientMiddle;
		public override Color ButtonSelectedHighlightBorder => ButtonSelectedBorder;
		public override Color ButtonPressedHighlight => ButtonPressedGradientMiddle;
		public override Color ButtonPressedHighlightBorder => ButtonPressedBorder;
		public override Color ButtonCheckedHighlight => ButtonCheckedGradientMiddle;
		/// <summary>
		/// Checked buttons borrow the selected border rather than a checked border of their own.
		/// </summary>
		public override Color ButtonCheckedHighlightBorder => ButtonSelectedBorder;
		/// <summary>
		/// The chain ends at MenuBorder: pressed and selected borders are Black in dark mode and
		/// Gray in light mode.
		/// </summary>
		public override Color ButtonPressedBorder => ButtonSelectedBorder;
		public override Color ButtonSelectedBorder => MenuBorder;
		/// <summary>
		/// Separators stay Silver in both modes.
		/// </summary>
		public override Color SeparatorDark => Color.Silver;
		public override Color SeparatorLight => Color.Silver;

		#region Gradient
		/// <summary>
		/// Begin and end are the same color, so a selected button is filled flat.
		/// </summary>
		public override Color ButtonSelectedGradientBegin => Program.DarkMode ? MoreDim : Color.Gainsboro;
		public override Color ButtonSelectedGradientEnd => Program.DarkMode ? MoreDim : Color.Gainsboro;
		public override Color ButtonPressedGradientBegin => Program.DarkMode ? MoreDim : Color.White;
		/// <summary>
		/// In dark mode the pressed fill darkens from 70 to 50 per channel.
		/// </summary>
		public override Color ButtonPressedGradientEnd => Program.DarkMode ? LessDark : Color.Gainsboro;
		public override Color ImageMarginGradientBegin => Program.DarkMode ? MoreDim : Color.White;
		public override Color ImageMarginGradientMiddle => Program.DarkMode ? MoreDim : Color.White;
		public override Color ImageMarginGradientEnd => Program.DarkMode ? Color.DimGray : Color.WhiteSmoke;
		#endregion

		#region Menu
		public override Color MenuItemSelected => Program.DarkMode ? LessDark : Color.Gainsboro;
		public override Color MenuItemBorder => Program.DarkMode ? Dark : Color.DarkGray;
		public override Color MenuBorder => Program.DarkMode ? Color.Black : Color.Gray;
		public override Color MenuItemPressedGradientBegin => Program.DarkMode ? LessDark : Color.Gainsboro;
		public override Color MenuItemPressedGradientEnd => Program.DarkMode ? MoreDim : Color.White;
		#endregion

		#region ToolStrip
		public override Color ToolStripBorder => Program.DarkMode ? LessDark : Color.WhiteSmoke;
		public override Color ToolStripDropDownBackground => Program.DarkMode ? MoreDim : Color.White;
		#endregion
	}
}
