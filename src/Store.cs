/// <summary>
/// Which store the platform uses; Steam is its only value.
/// </summary>
public enum Store
{
	Steam
}
