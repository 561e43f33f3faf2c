/*
 * Describes the Steam desktop platform to the game. Every Has flag is false except
 * HasQuitGameSupport, and input allows mouse, keyboard and gamepad. Review and popup requests only
 * write to the log.
 */
using System;
using UnityEngine;
using Steamworks;

public class Steam : IPlatformSpecific
{
	public const ulong GameId = 0;

	public bool HasAchievementAndLeaderboardSupport
	{
		get { return false; }
	}

	public bool HasCloudSupport
	{
		get { return false; }
	}

	public bool HasIAPSupport
	{
		get { return false; }
	}

	public bool HasRestorePurchasesSupport
	{
		get { return false; }
	}

	public bool HasQuitGameSupport
	{
		get { return true; }
	}

	public bool IsSlowDevice
	{
		get { return false; }
	}

	public Store Store
	{
		get { return global::Store.Steam; }
	}

	public InputType SupportedInputTypes
	{
		get { return InputType.Mouse | InputType.Keyboard | InputType.Gamepad; }
	}

	public void AskForReview(string title, string body)
	{
		Debug.Log("Asking for review but this is Steam, does it have this feature.");
	}

	public void ShowNativePopup(string title, string body, string okButtonText, string cancelButtonText, Action okButtonCallback, Action cancelButtonCallback)
	{
		Debug.Log(String.Format("Showing native popup: {0} {1}", title, body) + " but this is Steam. No native popups here.");
		// The OK callback runs at once and the cancel callback never does, so callers continue as
		// though the popup was confirmed.
		if (okButtonCallback != null) okButtonCallback();
	}
}
