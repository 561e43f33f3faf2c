/// <summary>
/// A State that adds nothing; Enter and Exit work as in State.
/// </summary>
public class AdventureState : State
{
}
