global using SaveSystem = CoreTech.SaveSystem;
global using CDNamedValue = NamedValueBase;
global using CDComparableColor = ComparableColor;
global using CDComparableGameObject = ComparableGameObject;
global using NativeUtilities = CoreTech.NativeUtilities;
global using PlayerResourceChangeSource = PlayerResourceChangeType;
