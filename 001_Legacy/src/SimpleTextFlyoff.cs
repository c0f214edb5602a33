/// <summary>
/// A text flyoff that plays where it was placed, such as the "+value" of a sold prize.
/// </summary>
public class SimpleTextFlyoff : FlyoffBase
{
	public void show(string text)
	{
		show(new Choreography.Options { ChoreographyOriginOffset = transform.position, Text = text });
	}
}
