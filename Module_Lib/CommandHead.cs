/*
 * Lists the request groups a client can send, numbered 1 to 20. Each member's byte value is what
 * travels, so renumbering a member changes which group the other side reads.
 */
namespace Module_Lib {
    /// <summary>The request group, sent as the Photon operation code.</summary>
    public enum CommandHead : byte {
        Whole = 1,
        User = 2,
        Player = 3,
        Pet = 4,
        Item = 5,
        Knapsack = 6,
        Shop = 7,
        Recharge = 8,
        Vip = 9,
        MagicHouse = 10,
        Wish = 11,
        Activity = 12,
        PVE = 13,
        Rank = 14,
        Task = 15,
        Friends = 16,
        Family = 17,
        Mail = 18,
        Adviser = 19,
        World = 20
    }
}
