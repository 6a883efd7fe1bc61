using System.Linq;

namespace Module_Lib.Whole {
    // Family name, tag and recruit text rules.
    public static class Whole_Family {
        // 2 to 6 characters, letters (any script) and digits only.
        public static ReturnCode CheckName(string name) {
            return Check(name, 2, 6);
        }

        // Exactly 1 character, a letter or digit.
        public static ReturnCode CheckTag(string tag) {
            return Check(tag, 1, 1);
        }

        // At most 30 characters; empty is allowed (the caller then posts a default line).
        public static ReturnCode CheckRecruitContent(string content) {
            return content.Length > 30 ? ReturnCode.OverLength : ReturnCode.Success;
        }

        private static ReturnCode Check(string text, int min, int max) {
            if (text.Length < min || text.Length > max) {
                return ReturnCode.FamilyNameIllegal;
            }
            if (!text.All(char.IsLetterOrDigit)) {
                return ReturnCode.FamilyNameContainsIllegalChar;
            }
            return ReturnCode.Success;
        }
    }
}
