/*
 * Chooses a one- or two-button modal; a default value of 0 matches neither.
 */
namespace Melbenor.AuthServer.Gui.Components
{
    public enum ModalNotificationMode
    {
        SingleButton = 1,
        DoubleButton = 2
    }
}
