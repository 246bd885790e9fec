// Stand-in of the MoPub Unity SDK's MoPubBase: the types the game names (consent status, rewards,
// reward networks, the SDK configuration).
public class MoPubBase
{
    public static class Consent
    {
        public enum Status
        {
            Unknown
        }
    }

    // A reward an ad unit offers; the game only keeps lists of them.
    public class Reward
    {
    }

    public class RewardedNetwork
    {
        public static readonly RewardedNetwork Facebook = new RewardedNetwork("Facebook");
        public static readonly RewardedNetwork AdMob = new RewardedNetwork("AdMob");
        public static readonly RewardedNetwork Unity = new RewardedNetwork("Unity");

        readonly string name;

        RewardedNetwork(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public struct SdkConfiguration
    {
        public string AdUnitId;
        public RewardedNetwork[] NetworksToInit;
    }
}
