/// <summary>
/// Holds four constant event-name strings, each prefixed with "Event.", for sharing.
/// </summary>
public static class InGameEvent
{
	public const string OnEnterGuideLine = "Event.OnEnterGuideLine";

	public const string OnLeaveGuideLine = "Event.OnLeaveGuideLine";

	public const string OnTurn = "Event.OnTurn";

	public const string OnRelease = "Event.OnRelease";
}
