global using SaveSystem = CoreTech.SaveSystem;
