namespace PELRIMEX.Threads
{
	/// <summary>
	/// Handles a thread work done/aborted event.
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">ThreadWorkDoneEventArgs</param>
	public delegate void ThreadWorkDoneEventHandler(object sender, ThreadWorkDoneEventArgs e);
	/// <summary>
	/// Handles a thread work progress event.
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">ThreadWorkProgressEventArgs</param>
	public delegate void ThreadWorkProgressEventHandler(object sender, ThreadWorkProgressEventArgs e);
}
