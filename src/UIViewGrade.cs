/// <summary>
/// Window level: main screens, pop-ups over them that the back history tracks, second-level panels
/// and tips.
/// </summary>
public enum UIViewGrade
{
    main,
    mainpop,
    secondary,
    tips,
}
