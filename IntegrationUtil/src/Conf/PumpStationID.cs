namespace IntegrationUtil.Conf
{
    /// <summary>
    /// The text ID of a pumping station. Two IDs with the same text are equal, so an ID works as a
    /// dictionary key and with ==.
    /// </summary>
    public class PumpStationID
    {
        public PumpStationID(string id)
        {
            AsText = id;
        }

        public string AsText { get; }

        public override string ToString() { return AsText; }

        public override bool Equals(object obj) { return (obj is PumpStationID other) && AsText == other.AsText; }

        public override int GetHashCode() { return (AsText ?? "").GetHashCode(); }

        public static bool operator ==(PumpStationID a, PumpStationID b) { return Equals(a, b); }

        public static bool operator !=(PumpStationID a, PumpStationID b) { return !Equals(a, b); }
    }
}
