using System.Linq;

namespace Module_Lib.Whole {
    // Account name and password rules.
    public static class Whole_User {
        // 4 to 16 characters, letters and digits only.
        public static ReturnCode Username(string username) {
            if (username.Length < 4 || username.Length > 16) {
                return ReturnCode.OverLength;
            }
            if (!username.All(c => c < 128 && char.IsLetterOrDigit(c))) {
                return ReturnCode.BadCharacter;
            }
            return ReturnCode.Success;
        }

        // 4 to 16 characters; the callers name no character rule, so any character is allowed.
        public static ReturnCode Password(string password) {
            return password.Length < 4 || password.Length > 16 ? ReturnCode.OverLength : ReturnCode.Success;
        }
    }
}
