// Part of the stand-in game server: the error codes it sends, as Assets/Data/Raw/error.json names them.
namespace StandIn
{
    public static class ErrorCodes
    {
        public const int AccountNotFound = 1001;    // IDS_DES_ERROR_ACCOUNT_NOT_FOUND
        public const int WrongPassword = 1002;      // IDS_DES_ERROR_WRONG_PASSWORD
        public const int AccountExists = 1003;      // IDS_DES_ERROR_ACCOUNT_EXISTS
        public const int NameRepetition = 1004;     // IDS_DES_NAME_REPETITION (the client shows it itself)
        public const int RoleNotFound = 1005;       // the client fetches its roles again
        public const int NameInvalid = 1006;        // IDS_DES_ERROR_NAME_INVALID
        public const int NoDiamond = 1007;          // IDS_DES_NO_DIAMOND
        public const int VitalityShort = 1008;      // IDS_MESSAGE_VATALITY_SHORT
        public const int ItemNotOwned = 1009;       // IDS_DES_ERROR_ITEM_NOT_OWNED
        public const int ItemOwned = 1010;          // IDS_DES_ERROR_ITEM_OWNED
        public const int NoGold = 1011;             // IDS_DES_NO_MONEY (the client shows it itself)
        public const int MaterialShort = 1012;      // IDS_DES_ERROR_MATERIAL_SHORT
        public const int AdNotReady = 1013;         // IDS_DES_ERROR_AD_NOT_READY
        public const int AccountBound = 1014;       // IDS_DES_ERROR_ACCOUNT_BOUND
        public const int PlayerNotFound = 1016;     // IDS_DES_ERROR_PLAYER_NOT_FOUND
        public const int NotFriend = 1017;          // IDS_DES_ERROR_NOT_FRIEND
        public const int VitalityBuysUsed = 1018;   // IDS_DES_VIT_BUY_MAX
        public const int VitalityVideosUsed = 1019; // IDS_DES_VIT_ADS_COUNT_NOT_ENOUGH
        public const int BoxNotReady = 1020;        // IDS_DES_ERROR_BOX_NOT_READY
        public const int RoomNotFound = 10000;      // IDS_DES_ERROR_ROOM_NOT_FOUND (map links)
        public const int FightOver = 10001;         // IDS_DES_ERROR_FIGHT_OVER (map links)
    }
}
