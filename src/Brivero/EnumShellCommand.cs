/*
 * Commands passed with data to the EventShellCommand delegate, which returns a control; Nothing,
 * the zero value, launches no view.
 */
namespace Brivero
{
    public enum EnumShellCommand
    {
        Nothing,
        LaunchMasterProject,
        LaunchProject,
        LaunchCashAccounts,
        LaunchAboutCalmevia,
        LaunchFinancing,
        LaunchProperties,
        LaunchRelationship,
        LaunchSecurityDetails,
        LaunchTaskLink,
        LaunchTemplate,
        LanuchWizard
    }
}
