using System;

/// <summary>
/// What the platform the game runs on can do. Multiplatform.Current answers for this build.
/// </summary>
public interface IPlatformSpecific
{
	bool HasAchievementAndLeaderboardSupport { get; }
	bool HasCloudSupport { get; }
	bool HasIAPSupport { get; }
	bool HasRestorePurchasesSupport { get; }
	bool HasQuitGameSupport { get; }
	bool IsSlowDevice { get; }
	Store Store { get; }
	InputType SupportedInputTypes { get; }

	void AskForReview(string title, string body);
	void ShowNativePopup(string title, string body, string okButtonText, string cancelButtonText, Action okButtonCallback, Action cancelButtonCallback);
}
