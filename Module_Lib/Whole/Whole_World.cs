using System.Linq;

namespace Module_Lib.Whole {
    // Chat text: 1 to 30 characters, no control characters and no '<' or '>' (the chat shows rich
    // text, so these would open a tag).
    public static class Whole_World {
        public static ReturnCode CheckWorldChat(string content) {
            if (content.Length < 1 || content.Length > 30) {
                return ReturnCode.WorldChat_LenFail;
            }
            return HasSpecialChar(content) ? ReturnCode.WorldChat_NoCode : ReturnCode.Success;
        }

        internal static bool HasSpecialChar(string content) {
            return content.Any(c => char.IsControl(c) || c == '<' || c == '>');
        }
    }
}
