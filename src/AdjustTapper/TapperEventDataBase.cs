namespace AdjustTapper
{
    /// <summary>
    /// Base of an analytics event's settings: how it is counted and the event's id with the service.
    /// </summary>
    public class TapperEventDataBase
    {
        public readonly MarkType markType;
        public readonly string token;

        public TapperEventDataBase(MarkType markType, string eventID)
        {
            this.markType = markType;
            this.token = eventID;
        }
    }
}
