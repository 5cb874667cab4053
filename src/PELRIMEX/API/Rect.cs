namespace PELRIMEX.API
{
	/// <summary>
	/// Rectangle to be used for PInvoke operations.
	/// </summary>
	public struct Rect
	{
		/// <summary>
		/// Field order matches a left, top, right, bottom layout for PInvoke and must not change.
		/// </summary>
		public int Left, Top, Right, Bottom;
	}
}
