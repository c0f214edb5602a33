/// <summary>
/// Where a prize model is shown; each place may give it its own position, rotation and scale
/// (DisplayTransformModifiers).
/// </summary>
public enum DisplayTransformType
{
	CollectionInfoWidget
}
