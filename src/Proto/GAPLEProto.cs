namespace GAPLEProto
{
    internal enum enTPBetState
    {
        enTPBetState_WAIT
    }

    /// <summary> A chair at the table as the server reports it. </summary>
    internal class ChairStatus
    {
        public int charId;
        public bool bIsSet;
        public string playerid;
        public string playerNickName;
        public long totalJetton;
        public long allPacketJetton;
        public int cardCount;
        public bool isPlaying;
        public int[] holeCards;
        public int[] notHaveDice;
        public enTPBetState playerAction;
        public bool willLobby;
        public bool willStandUp;
    }

    /// <summary> A player's result when the hands are compared. </summary>
    internal class CmpPlayer
    {
        public int CharId;
        public string playerid;
        public string nickName;
        public long finalJetton;
        public long allPacketJetton;
    }
}
