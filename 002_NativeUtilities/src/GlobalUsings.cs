global using SaveSystem = CoreTech.SaveSystem;
global using CDNamedValue = NamedValueBase;
global using CDComparableColor = ComparableColor;
global using CDComparableGameObject = ComparableGameObject;
