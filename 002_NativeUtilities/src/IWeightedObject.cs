/// <summary>
/// Something drawn at random in proportion to its weight.
/// </summary>
public interface IWeightedObject {
	float Weight { get; }
}
