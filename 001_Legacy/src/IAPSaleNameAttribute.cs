using System;

/// <summary>
/// The name a sale class is known by, such as "New Sale Values".
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class IAPSaleNameAttribute : Attribute
{
	public IAPSaleNameAttribute(string name)
	{
		Name = name;
	}

	public string Name { get; private set; }
}
