namespace PELRIMEX.API
{
	/// <summary>
	/// Handles a drivedetect event.
	/// </summary>
	/// <param name="sender">Sender</param>
	/// <param name="e">DriveDetectEventArgs</param>
	public delegate void DriveDetectEventHandler(object sender, DriveDetectEventArgs e);
}
