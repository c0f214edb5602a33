/// <summary>
/// An identifier with a weight, for drawing one of several at random.
/// </summary>
public class WeightedObject : IWeightedObject {

	public WeightedObject(string identifier, float weight) {
		Identifier = identifier;
		Weight = weight;
	}

	public string Identifier { get; private set; }

	public float Weight { get; private set; }
}
