/// <summary>
/// Names four kinds of tracking: level, event, purchased item and timing.
/// </summary>
public enum GoogleTrackType
{
	GALevel,
	GAEvent,
	GAPurchaseItem,
	GATiming
}
