/// <summary>
/// The hint shown over the pinball board while balls remain.
/// </summary>
public class Tip : Node
{
}
