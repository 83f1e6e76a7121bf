namespace ClientProto
{
    /// <summary> A member of the room as the server reports it. </summary>
    internal class RoomMember
    {
        public int chair;
        public bool bReady;
        public string id;
        public string name;
        public long jetton;
        public string icon;
    }
}
