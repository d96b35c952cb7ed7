/// <summary>
/// Rows of the config tables (Resources/Config), read and saved by LitJson.
/// </summary>
public class DataBase
{
    [System.Serializable]
    public class StoreConfigDefine
    {
        public int ID;
        public string CardName;
        public string Effect;
        /// <summary>Price in diamonds.</summary>
        public int Price;
        /// <summary>The multiplier, or the slot index for AddPosition.</summary>
        public double Income;
        /// <summary>A CardsType name.</summary>
        public string CardType;
        /// <summary>The next tier's ID; 0 when there is none.</summary>
        public int NextLvID;
        public bool isCanBuy;

        public StoreConfigDefine Clone()
        {
            return (StoreConfigDefine)MemberwiseClone();
        }
    }

    [System.Serializable]
    public class BallConfigDefine
    {
        public int ID;
        /// <summary>Coins earned a second.</summary>
        public ulong Coins;
        /// <summary>Coins paid on a sale.</summary>
        public ulong BasicCoins;
        public string PrefabPath;
        public string BallSkin;
        /// <summary>Hex colour without '#'.</summary>
        public string WaterStain;

        public BallConfigDefine Clone()
        {
            return (BallConfigDefine)MemberwiseClone();
        }
    }
}
