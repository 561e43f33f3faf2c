/// <summary>
/// Bit flags: Mouse with Keyboard gives 3, and all three give 7.
/// </summary>
[System.Flags]
public enum InputType
{
	Mouse = 1,
	Keyboard = 2,
	Gamepad = 4
}
