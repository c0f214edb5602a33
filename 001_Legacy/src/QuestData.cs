using System;

/// <summary>
/// The tuning of one kind of daily quest: the machines it is played on, how many it takes at each
/// difficulty, what finishing it at once costs in premium currency at each difficulty, and its
/// description ("Collect {0} prizes", filled with the amount).
/// </summary>
[Serializable]
public class QuestData
{
	public QuestType QuestType = QuestType.Invalid;
	public QuestPlatform QuestPlatform = QuestPlatform.Vanilla;
	public int[] CompleteValues = new int[] { 10, 25, 50 };
	public int[] FinishCosts = new int[] { 5, 10, 15 };
	public string DescriptionFormat = "{0}";
}
