/*
 * Names the text keys used by the GUI as static string properties, each returning a literal equal
 * to its own property name.
 */
namespace Melbenor.AuthServer.Gui.Common
{
    public static class StringKeys
    {
        /// <summary>
        /// Each key is a property, not a const, so it cannot be used where C# demands a
        /// compile-time constant, such as a case label or an attribute argument.
        /// </summary>
        public static string AddUserFailed {  get {  return "AddUserFailed"; } }
        public static string SaveUserFailed { get { return "SaveUserFailed"; } }
        public static string CannotEditUser { get { return "CannotEditUser"; } }
        public static string CannotCreateUser { get { return "CannotCreateUser"; } }
        public static string CannotGetDataFromServer { get { return "CannotGetDataFromServer"; } }
        public static string UserEmailAlreadyExists { get { return "UserEmailAlreadyExists"; } }
        public static string PasswordsMustBeTheSame { get { return "PasswordsMustBeTheSame"; } }
        public static string ErrorWhileAddingNewUser { get { return "ErrorWhileAddingNewUser"; } }
        public static string ErrorWhileSavingUser { get { return "ErrorWhileSavingUser"; } }
        /// <summary>
        /// The literal inside the quotes is the key itself, so code that looks a key up by text has
        /// to match that spelling exactly, whatever the property is called.
        /// </summary>
        public static string ConfiramtionDeleteAccount { get { return "ConfiramtionDeleteAccount"; } }
        public static string ThisActionIsIrreversible { get { return "ThisActionIsIrreversible"; } }
        /// <summary>
        /// Part1 and Part2 are two separate keys for pieces of one delete-account message; this
        /// class does not combine them, so the caller must.
        /// </summary>
        public static string DeleteAccountMessagePart1 { get { return "DeleteAccountMessagePart1"; } }
        public static string DeleteAccountMessagePart2 { get { return "DeleteAccountMessagePart2"; } }
        public static string DeleteUserFailed { get { return "DeleteUserFailed"; } }
        public static string ErrorWhileDeletingUser { get { return "ErrorWhileDeletingUser"; } }
        /// <summary>
        /// The claim-related keys here, like the password ones after them, only name texts; the
        /// checks they describe are not made in this class.
        /// </summary>
        public static string NoneUsersClaimsCanBeEmpty { get { return "NoneUsersClaimsCanBeEmpty"; } }
        public static string UserMayBeAssignedOneSupportClaim { get { return "UserMayBeAssignedOneSupportClaim"; } }
        public static string SomeUserClaimsAreDuplicated { get { return "SomeUserClaimsAreDuplicated"; } }
        public static string PasswordCannotBeEmpty { get { return "PasswordCannotBeEmpty"; } }
        public static string RepeatPasswordCannotBeEmpty { get { return "RepeatPasswordCannotBeEmpty"; } }
        /// <summary>
        /// From here, several keys come in pairs of a short key and one ending in Message, and
        /// every key in a pair returns its own distinct literal.
        /// </summary>
        public static string CannotEditWhitelistIP { get { return "CannotEditWhitelistIP"; } }
        public static string CannotEditWhitelistIPMessage { get { return "CannotEditWhitelistIPMessage"; } }
        public static string CannotSaveWhitelistIP { get { return "CannotSaveWhitelistIP"; } }
        public static string CannotSaveWhitelistIPMessage { get { return "CannotSaveWhitelistIPMessage"; } }
        public static string SomeIPAddressesAreInvalid { get { return "SomeIPAddressesAreInvalid"; } }
        public static string ServicesNotSelectedForSomeAddr { get { return "ServicesNotSelectedForSomeAddr"; } }
        public static string CannotLoadWhitelistIP { get { return "CannotLoadWhitelistIP"; } }
        public static string CannotLoadWhitelistIPMessage { get { return "CannotLoadWhitelistIPMessage"; } }
        public static string CannotLoadUsers { get { return "CannotLoadUsers"; } }
        public static string CannotLoadUsersMessage { get { return "CannotLoadUsersMessage"; } }
        public static string CannotLoadCompanies { get { return "CannotLoadCompanies"; } }
        /// <summary>
        /// Adding a key means adding a property whose literal is unique, since two properties
        /// returning the same text would name the same entry.
        /// </summary>
        public static string CannotLoadCompaniesMessage { get { return "CannotLoadCompaniesMessage"; } }
    }

}
