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
        public const int AccountBound = 1014;       // IDS_DES_ERROR_ACCOUNT_BOUND
    }
}
