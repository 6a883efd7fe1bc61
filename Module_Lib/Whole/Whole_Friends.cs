namespace Module_Lib.Whole {
    // Private chat text: the same rule as the world chat, under the friends codes.
    public static class Whole_Friends {
        public static ReturnCode CheckFriendsChat(string content) {
            if (content.Length < 1 || content.Length > 30) {
                return ReturnCode.FriendsChat_LenFail;
            }
            return Whole_World.HasSpecialChar(content) ? ReturnCode.FriendsChat_NoCode : ReturnCode.Success;
        }
    }
}
