/*
 * One part of a dotted address: its position, 0 to 3 for new rows, and its text as entered.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class IPPartVM
    {
        public IPPartVM(int index, string value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; set; }
        public string Value { get; set; }
    }
}
