/*
 * Declares eleven popup view types that add nothing to PopupBaseView. Each relies on the base
 * Show, which only stores the id, tips type and args, and on the base close-button hook, so none
 * fills in any text of its own.
 */
namespace ILGame
{
    // The popups whose content comes from tables outside this code.
    public class PopupHelpTipsView : PopupBaseView
    {
    }

    public class PopupPlayerTipsView : PopupBaseView
    {
    }

    public class PopupSkillTipsView : PopupBaseView
    {
    }

    public class PopupPetReincarnationFrontView : PopupBaseView
    {
    }

    public class PopupBuffTipsView : PopupBaseView
    {
    }

    public class DailyActivitiesPopUpView : PopupBaseView
    {
    }

    public class PetNatureAttrisTipsView : PopupBaseView
    {
    }

    public class FamilyBossAwardRandomView : PopupBaseView
    {
    }

    public class PopupGemDetailsView : PopupBaseView
    {
    }

    public class PopupArtifactSuitView : PopupBaseView
    {
    }

    public class PopupArtifactDevelopItemView : PopupBaseView
    {
    }
}
