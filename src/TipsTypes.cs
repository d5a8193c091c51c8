/*
 * Enumerations shared by the tips, popup and warning views.
 */
namespace ILGame
{
    public enum TipsViewType
    {
        WordTips,
    }

    public enum TipsType
    {
        Other,
        NormalItem,
    }

    public enum PopupViewType
    {
        ItemTips,
        HelpTips,
        PlayerTips,
        SkillTips,
        PetReincarnationForntTips,
        BuffTips,
        DailyActivities,
        PetNatureAttrisDesc,
        FamilyBossAwardRandomTips,
        GemDetailsTips,
        ArtifactSuitTips,
        ArtifactDevelopItemTips,
    }

    public enum WarningMode
    {
        /// <summary>
        /// In WarningPopup, Ok shows only the yes button, YesNo adds no, and YesNoCancel adds
        /// cancel as well.
        /// </summary>
        Ok,
        YesNo,
        YesNoCancel,
    }

    public enum WarningButton
    {
        Yes,
        No,
        Cancel,
    }
}
