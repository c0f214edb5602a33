/// <summary>
/// The screen shapes the layouts are tuned for, long side to short side; FULL_FIT is the layout that
/// fits any screen.
/// </summary>
public enum MPTKAspectRatio
{
    FULL_FIT,
    a4_3,
    a3_2,
    a16_10,
    a5_3,
    a16_9,
    a18_9,
    a19_5_9,
}
