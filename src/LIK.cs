/// <summary>
/// The IK member under its other name.
/// </summary>
public class LIK : IKMember
{
}
