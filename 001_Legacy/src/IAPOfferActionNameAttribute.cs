using System;

/// <summary>
/// The name an IAP offer's data uses for an offer action class, such as "Coins" or "RemoveAds".
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class IAPOfferActionNameAttribute : Attribute
{
	public IAPOfferActionNameAttribute(string name)
	{
		Name = name;
	}

	public string Name { get; private set; }
}
