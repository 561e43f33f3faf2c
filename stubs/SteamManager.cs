// Stand-in for the game's Steam scene object (SteamManager): it starts the Steam stand-in when it
// wakes and runs Steam's callbacks every frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	private static SteamManager _instance;

	public static bool Initialized => _instance != null && SteamAPI.Running;

	private void Awake()
	{
		_instance = this;
		SteamAPI.Init();
	}

	private void Update() => SteamAPI.RunCallbacks();
}
