namespace _Script.PlayerFlight
{
    /// <summary>
    /// Details of the plane in use, kept in FlightManager.CurrentFlightDetails.
    /// </summary>
    public class FlightDetails
    {
    }
}
