namespace IntegrationUtil.Conf
{
    /// <summary>
    /// The station's pressure sensor, given by the top of its range in psi.
    /// </summary>
    public class PressureSensor
    {
        public PressureSensor(double maxInPsi)
        {
            MaxInPsi = maxInPsi;
        }

        public double MaxInPsi { get; }
    }
}
