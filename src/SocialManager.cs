public class SocialManager : SingletonMonobehaviour<SocialManager>
{
	public bool IsVideoRecordingEnabled = true;

	/// <summary>
	/// This build has no video recorder.
	/// </summary>
	public bool IsVideoRecordingSupported
	{
		get { return false; }
	}
}
